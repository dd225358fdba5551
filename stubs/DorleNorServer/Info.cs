// Stand-in for the DorleNor web API: versions, news and forgotten passwords (RenlaNia's App.cs,
// Company.GetNews and User.ForgotPassword). The news ship in data/news.json.
using System.Globalization;
using RenlaNia.Enums;
using RenlaNia.ResponseObjects;

namespace DorleNorServer;

/// <summary>The contents of data/news.json.</summary>
public class NewsData
{
    public List<AppNewsResponse> AppNews;
    public List<NewsResponse> News;
}

public partial class Api
{
    private static readonly NewsData ourNews = Store.LoadData<NewsData>("news.json");

    /// <summary>
    /// The version the server runs as current. A caller of the same major version may still sign in;
    /// an older major version must update first.
    /// </summary>
    [Endpoint("GET", "checklatestversion")]
    static object CheckLatestVersion(Call c)
    {
        Version current = Version.Parse(c.Store.Options.Version);
        Version caller = ParseVersion(c, "currentVersion");
        bool valid = caller.Major >= current.Major;
        return new VersionResponse { Version = c.Store.Options.Version, ForceUpdate = !valid, IsCurrentVersionValid = valid };
    }

    /// <summary>What is new in the caller's version and the ones before it, newest first.</summary>
    [Endpoint("GET", "getappnews")]
    static object GetAppNews(Call c)
    {
        Version caller = ParseVersion(c, "currentVersion");
        return ourNews.AppNews.Where(n => Version.Parse(n.Version) <= caller).OrderByDescending(n => Version.Parse(n.Version)).ToList();
    }

    /// <summary>The company news, newest first: at most maxquantity of them, none dated before maxdate.</summary>
    [Endpoint("GET", "getnews")]
    static object GetNews(Call c)
    {
        IEnumerable<NewsResponse> news = ourNews.News.OrderByDescending(n => n.Date);
        string maxdate = c.Q("maxdate");
        if (maxdate != null)
        {
            // RenlaNia sends the date in the short date format of the client's culture, which is this machine's.
            if (!DateTime.TryParse(maxdate, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime date))
                throw new ApiError(400, ErrorResponseCode.InvalidRequestParameter, "maxdate is not a date", "maxdate");
            news = news.Where(n => n.Date >= date);
        }
        int? maxquantity = c.QInt("maxquantity");
        if (maxquantity != null)
            news = news.Take(maxquantity.Value);
        return news.ToList();
    }

    [Endpoint("POST", "forgotpassword")]
    static object ForgotPassword(Call c)
    {
        string email = c.Q("email");
        if (email == null || c.Store.FindUser(email) == null)
            throw new ApiError(400, ErrorResponseCode.InvalidEmailSentToMethod, "No user has the email " + email, "email");
        return new ForgotPasswordResponse { Email = email, Status = 1, StatusAsString = "Sent", Sent = true };
    }

    private static Version ParseVersion(Call c, string aName)
    {
        if (!Version.TryParse(c.Q(aName), out Version version))
            throw new ApiError(400, ErrorResponseCode.InvalidRequestParameter, aName + " is not a version", aName);
        return version;
    }
}
