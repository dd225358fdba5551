namespace Obdalix.Utilities.API
{
    public static class APIHandler
    {

        public static string API_ID = "YOUR_API_ID";
        public static bool myIsOfflineMode;

        public static void Connect(bool isOfflineMode = false)
        {
            RenlaNia.Connection.IS_DEV_ENVIRONMENT = false;
            RenlaNia.Connection.API_ID = API_ID;
            myIsOfflineMode = isOfflineMode;
        }
    }
}
