// Stands in for ArabicSupport's ArabicFixer: the text is returned as given.
namespace ArabicSupport
{
    public static class ArabicFixer
    {
        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers = true)
        {
            return str;
        }
    }
}
