using System.Configuration;

namespace VelleTra
{
    class Program
    {
        static void Main(string[] args)
        {
            WebSync web = new WebSync();
            // The service URL, merchant login and member values come from VelleTra.exe.config's
            // appSettings, one key per WebSync field.
            foreach (string key in ConfigurationManager.AppSettings)
                typeof(WebSync).GetField(key).SetValue(web, ConfigurationManager.AppSettings[key]);
            // Runs one credit pass on a fresh instance, then the process exits.
            web.AddCustomerPoints();
        }
    }
}
