namespace VelleTra
{
    public partial class WebSync
    {
    }
}
