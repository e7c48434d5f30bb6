<%@ Page Language="C#" MasterPageFile="~/Executive.master" Inherits="ExecutiveDashboardBeta" %>
