// Stand-in for the program's hidden string table. The strings are not decoded and no plain text
// is put in their place: a lookup returns the id as text.
internal static class StringDecoder
{
    public static string LookupString(int id)
    {
        return id.ToString();
    }
}
