// Stand-in for the DorleNor web API, which cannot be had here. It answers RenlaNia's calls on
// http://localhost:81/api/v1/json/ (Connection's development URL) from state kept in memory.
// Start: dotnet run --project stubs/DorleNorServer -- [--user EMAIL --password PW] [--version V]
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using RenlaNia;
using RenlaNia.Enums;
using RenlaNia.ResponseObjects;

namespace DorleNorServer;

public static class Program
{
    public static void Main(string[] args)
    {
        Start(args).WaitForShutdown();
    }

    /// <summary>Starts the server and returns once it listens.</summary>
    public static WebApplication Start(string[] args)
    {
        var options = Options.Parse(args);
        var store = new Store(options);
        var app = WebApplication.CreateBuilder(new WebApplicationOptions { Args = Array.Empty<string>() }).Build();
        app.Urls.Add("http://localhost:81");
        var api = new Api(store);
        app.Map("/api/v1/json/{key}/{method}", api.Handle);
        app.Start();
        return app;
    }
}

/// <summary>The command line: --user with --password, --version.</summary>
public class Options
{
    public string User, Password;
    public string Version = "1.0.0.0";

    public static Options Parse(string[] args)
    {
        var o = new Options();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--user": o.User = args[i + 1]; break;
                case "--password": o.Password = args[i + 1]; break;
                case "--version": o.Version = args[i + 1]; break;
                default: throw new ArgumentException("Unknown option " + args[i]);
            }
        }
        return o;
    }
}

/// <summary>Marks a handler of Api: the HTTP verb and the method name, matched case-insensitively.</summary>
[AttributeUsage(AttributeTargets.Method)]
public class EndpointAttribute : Attribute
{
    public string Verb, Name;
    public EndpointAttribute(string verb, string name) { Verb = verb; Name = name; }
}

/// <summary>A failed call: answered with this status and one error.</summary>
public class ApiError : Exception
{
    public int Status;
    public ErrorResponseCode Code;
    public string Field;
    public new object Data;

    public ApiError(int status, ErrorResponseCode code, string message, string field = null, object data = null) : base(message)
    {
        Status = status; Code = code; Field = field; Data = data;
    }
}

/// <summary>One request: its query, its body, and for keyed URLs the company whose key it carries.</summary>
public class Call
{
    public string Body;
    public IQueryCollection Query;
    public CompanyData Company;
    public Store Store;

    /// <summary>A query value, or null when it is missing or empty.</summary>
    public string Q(string name)
    {
        string v = Query[name];
        return string.IsNullOrEmpty(v) ? null : v;
    }

    public int? QInt(string name)
    {
        string v = Q(name);
        if (v == null) return null;
        if (!int.TryParse(v, out int i)) throw new ApiError(400, ErrorResponseCode.InvalidRequestParameter, name + " must be a number", name);
        return i;
    }

    /// <summary>A true/false query value; missing is false.</summary>
    public bool Flag(string aName)
    {
        string v = Q(aName);
        if (v == null) return false;
        if (!bool.TryParse(v, out bool b)) throw new ApiError(400, ErrorResponseCode.InvalidRequestParameter, aName + " must be true or false", aName);
        return b;
    }

    /// <summary>The JSON body as T; a missing or unreadable body is an error.</summary>
    public T Read<T>()
    {
        try
        {
            T value = string.IsNullOrWhiteSpace(Body) ? default : JsonConvert.DeserializeObject<T>(Body);
            if (value == null) throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, "The request has no body");
            return value;
        }
        catch (JsonException e)
        {
            throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, e.Message);
        }
    }
}

/// <summary>
/// The endpoints. Each area of the API is a part of this class in its own file, with its handlers
/// marked [Endpoint]; a handler takes a Call and returns the reply's Data.
/// </summary>
public partial class Api
{
    private readonly Store myStore;
    private readonly Dictionary<string, MethodInfo> myEndpoints = new(StringComparer.OrdinalIgnoreCase);

    public Api(Store aStore)
    {
        myStore = aStore;
        foreach (MethodInfo m in typeof(Api).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            foreach (EndpointAttribute e in m.GetCustomAttributes<EndpointAttribute>())
                myEndpoints.Add(e.Verb + " " + e.Name, m);
    }

    public async Task Handle(HttpContext ctx)
    {
        string key = (string)ctx.Request.RouteValues["key"];
        string method = (string)ctx.Request.RouteValues["method"];
        string body = await new StreamReader(ctx.Request.Body, Encoding.UTF8).ReadToEndAsync();
        var envelope = new APIResponse<object> { Method = method, Errors = new List<ErrorResponse>(), Warnings = new List<ErrorResponse>(), API_Name = "DorleNor stand-in", API_Version = "1", Server_Time = DateTime.Now.ToString("s") };
        try
        {
            if (!myEndpoints.TryGetValue(ctx.Request.Method + " " + method, out MethodInfo handler))
                throw new ApiError(404, ErrorResponseCode.InvalidURL, "No method " + ctx.Request.Method + " " + method);
            var call = new Call { Body = body, Query = ctx.Request.Query, Store = myStore };
            lock (myStore)
            {
                if (!key.Equals("connect", StringComparison.OrdinalIgnoreCase))
                    call.Company = Authenticate(key, ctx.Request.Headers.Authorization);
                try
                {
                    envelope.Data = handler.Invoke(null, new object[] { call });
                }
                catch (TargetInvocationException e) when (e.InnerException != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
            envelope.Status = 200;
        }
        catch (ApiError e)
        {
            envelope.Status = e.Status;
            envelope.Data = e.Data;
            envelope.Errors.Add(new ErrorResponse { Field = e.Field, Message = e.Message, Code = e.Code });
        }
        ctx.Response.StatusCode = envelope.Status;
        ctx.Response.ContentType = "application/json; charset=utf-8";
        await ctx.Response.WriteAsync(JsonConvert.SerializeObject(envelope));
    }

    /// <summary>The company of the key, when the Basic user and password are that company's.</summary>
    private CompanyData Authenticate(string key, string authorization)
    {
        CompanyData company = myStore.Companies.FirstOrDefault(c => c.APIKey == key);
        if (company == null) throw new ApiError(401, ErrorResponseCode.InvalidAPIKey, "Unknown API key");
        string credentials = "";
        if (authorization != null && authorization.StartsWith("Basic "))
        {
            try { credentials = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(6))); }
            catch (FormatException) { }
        }
        if (credentials != company.Login + ":" + company.Password)
            throw new ApiError(401, ErrorResponseCode.InvalidBasicAuthentication, "Wrong user or password for this API key");
        return company;
    }
}
