namespace Email_System
{
    public class Program
    {
        static void Main(string[] args)
        {

        }

    }
}
