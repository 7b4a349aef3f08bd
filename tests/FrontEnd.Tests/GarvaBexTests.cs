using GarvaBex;
using Xunit;

namespace FrontEnd.Tests
{
    public class GarvaBexTests
    {
        [Fact]
        public void PrintCallsReturnFalsePastTheExpiryDate()
        {
            // 2024-04-28 has passed: nothing is encoded, no printer dialog opens.
            var devices = new TagitDevices();
            // Each call stops at the expiry check, so no error message is set.
            Assert.False(devices.PrintTagsT2("AB123,100,C1,Ring,G1,2025;"));
            Assert.False(devices.PrintTagsT18("AB123,100,C1,Ring,G1,2025;"));
            Assert.False(devices.PrintTagsDiamond("AB123,1,2,3,4,5,6,7,8,9,10;", "NORTHSTAR"));
            Assert.Equal("", devices.ErrorMessage);
        }
    }
}
