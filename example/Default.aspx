<%@ Page Language="C#" %>
<%@ Import Namespace="System.Globalization" %>
<%@ Import Namespace="DalreBex.Globalization" %>
<%
    if (Request.QueryString["lang"] != null)
    {
        Localization.SetCulture(Request.QueryString["lang"], this);
    }
    Localization.SessionCulture(this);
    Localization localization = new Localization("Resources.Strings", typeof(Resources.Strings));
    if (Request.QueryString["culture"] != null)
    {
        localization.CurrentCulture = new CultureInfo(Request.QueryString["culture"]);
    }
    localization.ExcutingAssembly = typeof(Resources.Default).Assembly;
    localization.LocalResource = "Resources.Default";
    Response.Write(localization.LocalResourceManager.GetString("Title", localization.CurrentCulture) + " "
        + localization.GetString("Greeting") + " " + localization.CurrentCulture.Name + " "
        + CultureInfo.CurrentUICulture.Name);
%>
