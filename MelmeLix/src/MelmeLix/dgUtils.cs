/*
 * Provides the colour scheme name as a fixed static string.
 */
namespace MelmeLix
{
    public class dgUtils
    {
        public static string ColorSchema { get => "Office 2016 Dark"; }
    }
}
