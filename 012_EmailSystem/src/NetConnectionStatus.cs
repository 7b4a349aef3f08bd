/*
 * Checks reachability by sending an HTTP request to a fixed public address and returns true only
 * for a 200 OK status. Connection failures, and error statuses that GetResponse raises as
 * WebException, return false.
 */
using System.IO;
using System.Net;

namespace Email_System
{
    class NetConnectionStatus
    {

        public bool ConnectionAvailable()
        {
            try
            {
                string url = "http://www.google.com";
                HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(url);
                HttpWebResponse myResponse = (HttpWebResponse)myRequest.GetResponse();
                if (HttpStatusCode.OK == myResponse.StatusCode)
                {
                    myResponse.Close();//close your response which is open in above line
                    return true;
                }
                else
                {
                    myResponse.Close();
                    return false;
                }
            }
            catch (WebException)
            {
                return false;
            }
        }
    }
}
