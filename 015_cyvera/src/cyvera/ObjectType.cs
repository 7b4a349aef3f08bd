namespace cyvera
{
    public enum ObjectType
    {
        Custom = 0,
        Catalog = 1,
        Info = 2,
        Pages = 3,
        Page = 4,
        Font = 5,
        Color = 6,
        Stream = 7,
        Resources = 8,
        Image = 9
    }
}
