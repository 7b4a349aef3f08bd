namespace VelleTra
{
    class Program
    {
        static void Main(string[] args)
        {
            WebSync web = new WebSync();
            // Runs one credit pass on a fresh instance, then the process exits.
            web.AddCustomerPoints();
        }
    }
}
