    /*
     * Appends the floored first half of the input ("abcde" becomes "abcdeab"). It then writes each
     * character code plus modifierKey as decimal digits, so "a" with key 1 gives "98".
     */
    using UnityEngine;

public class Encrypter : MonoBehaviour
{
    public static string EncryptString(string normal, int modifierKey)
    {
        string fixedString = normal + normal.Substring(0, Mathf.FloorToInt(normal.Length / 2));
        string result = string.Empty;

        for (int i = 0; i < fixedString.Length; i++)
        {
            result += fixedString[i] + modifierKey;
        }

        return result;
    }
}
