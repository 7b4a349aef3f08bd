namespace VelleTra
{
    using System;

    public partial class WebSync
    {
        /// <summary>
        /// One credit pass: logs in with username and password as the other calls do, then saves
        /// rewardpoints for the member userid under the merchant id from the login (see
        /// AddRewardPoints). Returns what AddRewardPoints returns, or "0" when the login fails.
        /// </summary>
        public string AddCustomerPoints()
        {
            int mainMerchantId = 0;
            try
            {
                mainMerchantId = Convert.ToInt32(MerchantLogin1());
            }
            catch (Exception ex)
            {
                mainMerchantId = 0;
            }
            if (mainMerchantId > 0)
            {
                merchantid = mainMerchantId.ToString();
                return AddRewardPoints();
            }
            return "0";
        }
    }
}
