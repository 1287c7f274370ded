// Stand-in for ArabicSupport (Arabic Support for Unity): no letter shaping; Fix only reverses the
// characters into right-to-left display order.
namespace ArabicSupport
{
    public class ArabicFixer
    {
        public static string Fix(string str)
        {
            char[] c = str.ToCharArray();
            System.Array.Reverse(c);
            return new string(c);
        }
    }
}
