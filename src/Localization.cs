/*
 * Works out which culture a web request should use and looks up localized strings for it. Instance
 * members read the session key "Culture", then use zh-cn when the "Language" app setting is
 * "false", and otherwise fall back to the process's current culture. The main ResourceManager is
 * built in the constructor, while a second one for local resources is created lazily from
 * LocalResource and the assembly set through ExcutingAssembly. The static helpers read the session
 * key "culture" and copy the chosen culture onto the current thread for a page.
 */
using System;
using System.Text;
using System.Data;
using System.Reflection;
using System.Globalization;
using System.Resources;
using System.Configuration;
using System.Web;
using System.Web.Caching;
namespace DalreBex.Globalization
{
    public class Localization
    {
        #region Variables
        /////     <summary>
        /////         <add      key="Language"   value="false"/>               当是否多语言设置为false时，只取zh-cn的资源文件
        /////     </summary>
        public Localization()
        {
        }

        protected CultureInfo culture = null;
        protected ResourceManager RM = null;
        protected Assembly assembly;
        #endregion
        public Localization(string Global, System.Type type)
        {
            // The setting is lower-cased and trimmed before comparing, so " FALSE " also fixes the
            // culture to zh-cn.
            if (ConfigurationSettings.AppSettings["Language"].ToString().ToLower().Trim() == "false")
            {
                culture = CultureInfo.CreateSpecificCulture("zh-cn");
            }
            else
            {
                culture = CultureInfo.CurrentCulture;
            }
            // Global is the base name of the resources embedded in the given type's assembly, and
            // every GetString call on this instance looks it up.
            RM = new ResourceManager(Global, type.Assembly);
        }
        /// <summary>
        /// A culture stored in the session takes priority. When no culture argument is passed,
        /// ResourceManager uses the thread's CurrentUICulture, so SessionCulture or SetCulture
        /// decides the result.
        /// </summary>
        public string GetString(string Value)
        {
            if (HttpContext.Current.Session["Culture"] != null)
            {
                return RM.GetString(Value, CultureInfo.CreateSpecificCulture(HttpContext.Current.Session["Culture"].ToString()));
            }
            else
            {
                if (ConfigurationSettings.AppSettings["Language"].ToString().ToLower().Trim() == "false")
                {
                    return RM.GetString(Value, CultureInfo.CreateSpecificCulture("zh-cn"));
                }
                return RM.GetString(Value);
            }
        }
        /// <summary>
        /// The getter recomputes the culture on each call with the same order as GetString and does
        /// not return the culture field.
        /// </summary>
        public CultureInfo CurrentCulture
        {
            get
            {
                if (HttpContext.Current.Session["Culture"] != null)
                {
                    return CultureInfo.CreateSpecificCulture(HttpContext.Current.Session["Culture"].ToString());
                }
                else
                {
                    if (ConfigurationSettings.AppSettings["Language"].ToString().ToLower().Trim() == "false")
                    {
                        return CultureInfo.CreateSpecificCulture("zh-cn");
                    }
                    else
                    {
                        return CultureInfo.CurrentCulture;
                    }
                }
            }
            set
            {
                culture = value;
                // The name string is stored (for example "en-US"), so later GetString calls in the
                // same session resolve to that culture.
                HttpContext.Current.Session["Culture"] = culture.ToString();
            }
        }

        public System.Reflection.Assembly ExcutingAssembly { set { assembly = value; } }

        private string strLocalResourceFolder;
        public string LocalResourceFolder
        {
            get { return strLocalResourceFolder; }
            set { strLocalResourceFolder = value; }
        }

        private string strLocalResource;

        public string LocalResource
        {
            get { return strLocalResource; }
            set { strLocalResource = value; }
        }

        private ResourceManager _localRM;

        public ResourceManager LocalResourceManager { get { return LocalResMgr(strLocalResource); } }

        /// <summary>
        /// The first manager created is cached, so calls after that ignore res and any later change
        /// to LocalResource.
        /// </summary>
        private ResourceManager LocalResMgr(string res)
        {
            if (_localRM == null)
                _localRM = new ResourceManager(res, assembly);
            return _localRM;
        }

        /// <summary>
        /// Call this before any culture-dependent work on each request.
        /// </summary>
        public static void SessionCulture(System.Web.UI.Page page)
        {
            if (page.Session["culture"] != null)
            {
                CultureInfo culture = new CultureInfo(page.Session["culture"].ToString());
                // CurrentCulture needs a specific culture for formatting, so a neutral "en"
                // becomes "en-US", while the UI culture keeps the stored value.
                System.Threading.Thread.CurrentThread.CurrentCulture
                        = CultureInfo.CreateSpecificCulture(culture.Name);

                System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
            }
            else
            {
                if (ConfigurationSettings.AppSettings["Language"].ToString().ToLower().Trim() == "false")
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("zh-cn");
                    System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture("zh-cn");
                }
                else
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.CurrentCulture;
                    System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.CurrentUICulture;
                }
            }
        }

        public static void SetCulture(string culture, System.Web.UI.Page page)
        {
            CultureInfo CI = new CultureInfo(culture);
            System.Threading.Thread.CurrentThread.CurrentCulture
             = CultureInfo.CreateSpecificCulture(CI.Name);
            System.Threading.Thread.CurrentThread.CurrentUICulture = CI;
            // The CultureInfo object is stored in the session, and SessionCulture later reads it
            // back through ToString, which yields its name.
            page.Session["culture"] = CI;
        }
    }
}
