namespace PdfParsing
{
    // PdfReader's hidden strings: ax hands each back exactly as it is written; they are not decoded here.
    internal static class EncodedStrings
    {
        internal static string ax(string s)
        {
            return s;
        }
    }

    // PdfReader reports how many of the objects it has read so far
    internal delegate void ProgressHandler(int current, int total);
}
