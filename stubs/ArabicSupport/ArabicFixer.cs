// Stand-in for ArabicSupport.ArabicFixer: returns the text unchanged; Arabic letter shaping, tashkeel and Hindu numerals are not rebuilt.
namespace ArabicSupport
{
    public static class ArabicFixer
    {
        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            return str;
        }
    }
}
