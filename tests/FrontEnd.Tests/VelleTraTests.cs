using System.Diagnostics;
using System.IO;
using System.Linq;
using ApiServer;
using VelleTra;
using Xunit;

namespace FrontEnd.Tests
{
    public class VelleTraTests
    {
        // A WebSync logged in as the stand-in's merchant, for a member that AddMember enrolled.
        static WebSync Member(Server server)
        {
            var web = new WebSync { IloyalityUrl = server.BaseUrl, merchantid = "101", firstname = "Asha", mobileno = "9800000001", mpassword = "asha123" };
            // "1" means enrolled; the same mobile again gives "0".
            Assert.Equal("1", web.AddMember());
            web.username = "store1";
            web.password = "store1pass";
            web.userid = "1";
            return web;
        }

        [Fact]
        public void ProgramCreditsTheMemberNamedInItsConfig()
        {
            using (var server = Server.Start())
            {
                var web = Member(server);
                string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "velletra" + server.Port)).FullName;
                string exe = Path.Combine(dir, "VelleTra.exe");
                // Named VelleTra.exe so that the runtime reads the .config beside it as the
                // program's settings.
                File.Copy(typeof(WebSync).Assembly.Location, exe, true);
                // Key names, including "recieptnumber", are kept exactly as the program reads
                // them.
                File.WriteAllText(exe + ".config", "<configuration><appSettings><add key=\"IloyalityUrl\" value=\"" + server.BaseUrl + "\" />"
                    + "<add key=\"username\" value=\"store1\" /><add key=\"password\" value=\"store1pass\" />"
                    + "<add key=\"userid\" value=\"1\" /><add key=\"rewardpoints\" value=\"25\" /><add key=\"recieptnumber\" value=\"R-1\" /></appSettings></configuration>");
                using (var run = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false }))
                    Assert.True(run.WaitForExit(60000) && run.ExitCode == 0);
                Assert.Equal(25, web.GetMemberPoints());
            }
        }

        [Fact]
        public void AddMemberSendsTheMemberPasswordAndRefusesATakenMobile()
        {
            using (var server = Server.Start())
            {
                var web = Member(server);
                Assert.Equal("asha123", server.Handler<LoyaltyApi>().Members.Single().Password);
                Assert.Equal("1", web.GetMemberPoint());
                Assert.Equal("0", web.AddMember());
            }
        }

        [Fact]
        public void RewardPointsAreCalculatedSavedAndReversedByReceipt()
        {
            using (var server = Server.Start())
            {
                var web = Member(server);
                web.PurchaseValue = "3000";
                // A purchase of 3000 gives 30 points, one per 100.
                Assert.Equal(30f, web.CalculatePoints());
                web.rewardpoints = "30";
                web.recieptnumber = "R-2";
                Assert.Equal("30", web.AddRewardPoints());
                Assert.Equal(30, web.GetMemberPoints());
                web.receiptno = "R-2";
                Assert.Equal(1, web.ReverseTransaction());
                Assert.Equal(0, web.GetMemberPoints());
                Assert.Equal(1, web.ReverseTransaction()); // nothing left to reverse
                Assert.Equal("No Transaction Of Receipt No  .", web.loylity());
            }
        }

        [Fact]
        public void RedeemNeedsTheOtpSentToTheMember()
        {
            using (var server = Server.Start())
            {
                var web = Member(server);
                web.rewardpoints = "40";
                Assert.Equal("40", web.AddCustomerPoints());
                long generated = web.GenerateOtpToSms();
                string sent = server.Handler<LoyaltyApi>().Members.Single().Otp;
                Assert.Equal(long.Parse(sent), generated);
                // Any OTP other than the one sent.
                web.otp = sent == "111111" ? "222222" : "111111";
                Assert.Equal(0, web.ValidationOfOtp());
                // A redeem with the wrong OTP must not debit the 10 points.
                Assert.NotEqual("10", web.AddRedeemPoints());
                web.otp = sent;
                Assert.Equal(1, web.ValidationOfOtp());
                web.redeempoints = "10";
                // 10 points give a discount of 5, half a unit per point.
                Assert.Equal(5d, web.CalculateDiscountFromRedeemPoints());
                web.receiptno = "R-3";
                Assert.Equal("10", web.AddRedeemPoints());
                // 40 credited minus 10 redeemed.
                Assert.Equal(30, web.GetMemberPoints());
                Assert.Equal(2, web.ReverseRedeemTransaction());
                Assert.Equal(40, web.GetMemberPoints());
            }
        }

        [Fact]
        public void AWrongMerchantLoginCreditsNothing()
        {
            using (var server = Server.Start())
            {
                var web = Member(server);
                web.password = "wrong";
                web.rewardpoints = "40";
                // A refused login returns "0", and points added after it are not credited.
                Assert.Equal("0", web.MerchantLogin1());
                Assert.Equal("0", web.AddCustomerPoints());
                Assert.Equal(0, server.Handler<LoyaltyApi>().Members.Single().Points);
            }
        }
    }
}
