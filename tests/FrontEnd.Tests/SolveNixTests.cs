using System.Linq;
using ApiServer;
using SolveNix;
using Xunit;

namespace FrontEnd.Tests
{
    public class SolveNixTests
    {
        [Fact]
        public void SendSmsGetsTheGatewayUrlAndReturnsItsBody()
        {
            using (var server = Server.Start())
            {
                // %20 is decoded on the way, so the gateway records "Hello there".
                string result = new Interop01Class().SendSMS(server.BaseUrl + "/SMSApi/send?userid=u&password=p&mobile=9800000001&msg=Hello%20there&senderid=ACME");
                Assert.Equal("Success: message 1 sent to 9800000001", result);
                Assert.Equal("Hello there", server.Handler<SmsGateway>().Sent.Single().Value);
            }
        }

        [Fact]
        public void SendSmsReturnsTheErrorTextWhenTheGatewayRefuses()
        {
            using (var server = Server.Start())
                Assert.Contains("(400) Bad Request", new Interop01Class().SendSMS(server.BaseUrl + "/SMSApi/send?msg=x"));
        }
    }
}
