/*
 * Runs the dashboard page's tests by hosting the site in a separate ASP.NET application domain and
 * sending requests to it from Main. Main creates the host, calls Get once with ticket data and
 * once without, and passes each outcome to Check, which adds it to the static counters. Get builds
 * a Request, attaches an encrypted forms ticket as the cookie when it is given one, and returns
 * the captured redirect or the rendered page.
 */
using System;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using System.Web.Security;

// Hosts src/ in-process and sends each request through ASP.NET, as the server does.
public class DashboardTests : MarshalByRefObject {
    /// <summary>
    /// Gives ASP.NET the ticket cookie, keeps the Location response header, and signals Done once
    /// EndOfRequest runs.
    /// </summary>
    class Request : SimpleWorkerRequest {
        public string Cookie, Location;
        public ManualResetEvent Done = new ManualResetEvent(false);
        public Request(string page, TextWriter output) : base(page, "", output) {}
        public override string GetKnownRequestHeader(int index) {
            return index == HeaderCookie ? Cookie : base.GetKnownRequestHeader(index);
        }
        public override void SendKnownResponseHeader(int index, string value) {
            if (index == HeaderLocation) Location = value;
            base.SendKnownResponseHeader(index, value);
        }
        public override void EndOfRequest() { base.EndOfRequest(); Done.Set(); }
    }

    // Requests the page, signed in with a ticket that carries userData when it is not null;
    // returns the Location header, or the page when there is none.
    public string Get(string userData) {
        StringWriter output = new StringWriter();
        Request request = new Request("ExecutiveDashboardBeta.aspx", output);
        if (userData != null) {
            FormsAuthenticationTicket ticket = new FormsAuthenticationTicket(1, "ann", DateTime.Now, DateTime.Now.AddHours(1), false, userData);
            request.Cookie = FormsAuthentication.FormsCookieName + "=" + FormsAuthentication.Encrypt(ticket);
        }
        HttpRuntime.ProcessRequest(request);
        // Waits up to 30 seconds; on timeout the result is read from whatever has been captured so
        // far.
        request.Done.WaitOne(30000);
        return request.Location ?? output.ToString();
    }

    static int passed, failed;

    static void Check(string name, bool ok, string result) {
        if (ok) passed++; else failed++;
        Console.WriteLine((ok ? "PASS " : "FAIL ") + name + (ok ? "" : ": " + result));
    }

    static bool Field(string page, string id, string value) {
        // For "hdfUserName" and "Ann Lee" this looks for $hdfUserName" value="Ann Lee"; an empty
        // value instead requires the tag to close with no value attribute.
        return page.Contains("$" + id + (value == "" ? "\" />" : "\" value=\"" + value + "\""));
    }

    public static int Main() {
        string site = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(DashboardTests).Assembly.Location), ".."));
        DashboardTests host = (DashboardTests)ApplicationHost.CreateApplicationHost(typeof(DashboardTests), "/", site);

        // The encoded pairs decode to "Ann Lee", "42" and "R&W", and the check expects the last
        // one HTML-encoded as R&amp;W.
        string page = host.Get("ExecutiveUserName=Ann+Lee&ExecutiveUserID=42&TokenRights=R%26W");
        Check("signed-in visitor gets the ticket's values in the hidden fields",
            Field(page, "hdfUserName", "Ann Lee") && Field(page, "hdfExecutive_id", "42")
            && Field(page, "TokenRights", "R&amp;W") && Field(page, "hdfAppMode", ""), page);

        string location = host.Get(null);
        Check("visitor without a ticket is redirected to login", location == "/ExecutiveLogin.aspx", location);

        Console.WriteLine(passed + " passed, " + failed + " failed");
        // A nonzero exit code reports that at least one check failed.
        return failed == 0 ? 0 : 1;
    }
}
