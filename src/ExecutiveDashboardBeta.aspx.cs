/*
 * On the first non-postback request, reads the forms authentication ticket's user data through
 * URLMessage and copies four named values into hidden fields on the master page. Unauthenticated
 * requests, and any exception raised while doing this, send the browser to ExecutiveLogin.aspx
 * instead.
 */
using System;
using System.Web;
using System.Web.Caching;
using System.Web.DynamicData;
using System.Web.Profile;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;


/// <summary>
/// Implementing IRequiresSessionState tells ASP.NET to give this page read/write session state.
/// </summary>
public class ExecutiveDashboardBeta : global::System.Web.UI.Page, global::System.Web.SessionState.IRequiresSessionState {
    protected global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected global::System.Web.HttpApplication ApplicationInstance {
        get {
            return this.Context.ApplicationInstance;
        }
    }
    
    protected void Page_Load(object sender, System.EventArgs e) {
        try {
            // Hidden field values round-trip in the posted form, so they are filled only on the
            // first load.
            if (!IsPostBack) {
                if (HttpContext.Current.User.Identity.IsAuthenticated) {
                    // A non-forms identity makes this cast throw InvalidCastException, which the
                    // catch below turns into a redirect to the login page.
                    System.Web.Security.FormsIdentity id = ((System.Web.Security.FormsIdentity)(User.Identity));
                    System.Web.Security.FormsAuthenticationTicket ticket = id.Ticket;
                    string userData = ticket.UserData;
                    URLMessage objURlMessage = new URLMessage(userData);
                    // These lookups run on the master page; a missing control yields null, and the
                    // assignment below then throws into the catch.
                    System.Web.UI.WebControls.HiddenField HDExecutiveId = ((System.Web.UI.WebControls.HiddenField)(this.Page.Master.FindControl("hdfExecutive_id")));
                    System.Web.UI.WebControls.HiddenField HDToken = ((System.Web.UI.WebControls.HiddenField)(this.Page.Master.FindControl("TokenRights")));
                    System.Web.UI.WebControls.HiddenField HDappmode = ((System.Web.UI.WebControls.HiddenField)(this.Page.Master.FindControl("hdfAppMode")));
                    System.Web.UI.WebControls.HiddenField HDUserName = ((System.Web.UI.WebControls.HiddenField)(this.Page.Master.FindControl("hdfUserName")));
                    // Each GetParam call names a key in the ticket data and passes an empty string
                    // as its fallback.
                    HDUserName.Value = objURlMessage.GetParam("ExecutiveUserName", "");
                    HDExecutiveId.Value = objURlMessage.GetParam("ExecutiveUserID", "");
                    HDToken.Value = objURlMessage.GetParam("TokenRights", "");
                    HDappmode.Value = objURlMessage.GetParam("AppMode", "");
                }
                else {
                    // Passing false means the response is not ended here, so the rest of the page
                    // lifecycle still runs.
                    HttpContext.Current.Response.Redirect("ExecutiveLogin.aspx", false);
                }
            }
        }
        catch (System.Exception) {
            // Any failure in the steps above is handled the same way as an unauthenticated
            // request.
            HttpContext.Current.Response.Redirect("ExecutiveLogin.aspx", false);
        }
    }
}
