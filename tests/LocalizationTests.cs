/*
 * Runs the example site through WebHost in its own ASP.NET AppDomain, calling Request directly
 * instead of going over HTTP. xUnit makes a new class instance for each test, so the cookie field
 * starts empty and carries the session between requests within one test only.
 */
using System;
using System.IO;
using System.Web.Hosting;
using Xunit;

namespace DalreBex.Globalization.Tests
{
    // Drives the example site in-process, one session cookie a test.
    public class LocalizationTests
    {
        /// <summary>
        /// Walks four folders up from the test binary's base directory to reach the example site.
        /// </summary>
        private static readonly string Site = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../example"));
        private string cookie;

        private string Get(WebHost host, string query)
        {
            // The ref field lets a Set-Cookie from this response replace the stored cookie, which
            // the next call sends back.
            return host.Request("Default.aspx", query, ref cookie).Trim();
        }

        private static WebHost Host(string folder)
        {
            return (WebHost)ApplicationHost.CreateApplicationHost(typeof(WebHost), "/", folder);
        }

        [Fact]
        public void SetCultureIsKeptInSessionOverLanguageFalse()
        {
            WebHost host = Host(Site);
            Assert.Equal("首页 你好 zh-CN zh-CN", Get(host, ""));
            Assert.Equal("Home Hello en-US en-US", Get(host, "lang=en-US"));
            // An empty query repeats the en-US output, showing the choice persists through the
            // session cookie.
            Assert.Equal("Home Hello en-US en-US", Get(host, ""));
            // A neutral name gets a specific culture; the UI culture stays neutral.
            Assert.Equal("Home Hello fr-FR fr", Get(host, "lang=fr"));
        }

        [Fact]
        public void CurrentCultureSetterIsUsedByLaterRequests()
        {
            WebHost host = Host(Site);
            Assert.Equal("Home Hello en-US zh-CN", Get(host, "culture=en-US"));
            Assert.Equal("Home Hello en-US en-US", Get(host, ""));
        }

        [Fact]
        public void LanguageTrueUsesConfiguredCultureAndNeutralStrings()
        {
            // Copies the site to a unique temp folder so the Web.config edit leaves the shared
            // example untouched.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            foreach (string file in Directory.GetFiles(Site, "*", SearchOption.AllDirectories))
            {
                string copy = folder + file.Substring(Site.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            // Turns every "false"/> ending into "true"/> and adds a de-DE globalization element
            // after appSettings.
            string config = File.ReadAllText(Path.Combine(folder, "Web.config"))
                .Replace("\"false\"/>", "\"true\"/>")
                .Replace("</appSettings>", "</appSettings><system.web><globalization culture=\"de-DE\" uiCulture=\"de-DE\"/></system.web>");
            File.WriteAllText(Path.Combine(folder, "Web.config"), config);
            Assert.Equal("Home Hello de-DE de-DE", Get(Host(folder), ""));
            Directory.Delete(folder, true);
        }
    }
}
