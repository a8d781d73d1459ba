/*
 * Extension check that a string is non-empty and contains none of the forbidden file-name
 * characters, from either a fixed portable set or the current platform's set.
 */
using System;
using System.IO;

namespace Tracker
{
    public static class EditHelper
    {
        public static bool IsValidFileName(this string expression, bool platformIndependent)
        {
            if (string.IsNullOrEmpty(expression))
                return false;

            char[] invalidChars = platformIndependent
                ? new char[] { '"', '<', '>', '|', ':', '*', '?', '\\', '/' }
                : Path.GetInvalidFileNameChars();

            return expression.IndexOfAny(invalidChars) < 0;
        }
    }
}
