/*
 * Maps seven positional command-line arguments onto StartEmailSystem's properties, then calls
 * AllOperation.
 */
namespace Email_System
{
    public class Program
    {
        static void Main(string[] args)
        {
            new StartEmailSystem { SenderEmailId = args[0], SenderPassword = args[1], ReceiverEmailIds = args[2], AttachmentFilePath = args[3], EmailSubject = args[4], PortFilePath = args[5], EmailBody = args[6] }.AllOperation();
        }

    }
}
