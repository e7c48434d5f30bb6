using System;
using System.Collections.Specialized;
using System.Web;


/// <summary>
/// Reads a URL message, URL-encoded name=value pairs such as a forms ticket's UserData.
/// </summary>
public class URLMessage {
    private NameValueCollection parameters;
    
    public URLMessage(string message) {
        this.parameters = HttpUtility.ParseQueryString(message);
    }
    
    public string GetParam(string name, string defaultValue) {
        return this.parameters[name] ?? defaultValue;
    }
}
