namespace cyvera
{
    // Parser's hidden strings: ax hands each back exactly as it is written; they are not decoded here.
    public static class EncodedText
    {
        public static string ax(string s)
        {
            return s;
        }
    }
}
