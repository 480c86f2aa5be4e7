/*
 * Encrypts and decrypts bytes with the XXTEA block scheme, with overloads that accept UTF-8
 * strings and Base64 text. Encryption packs the bytes little-endian into 32-bit words, appends a
 * word holding the plain length, mixes all the words with a 16-byte key fitted by FixKey, and
 * unpacks every word. Decryption packs the ciphertext without a length word, reverses the mixing,
 * and uses the trailing length word to drop the padding. Empty input is returned as it is in both
 * directions.
 */
using System;
using System.Text;

sealed class XteaCipher
{
    private static readonly UTF8Encoding encoding = new UTF8Encoding();
    /// <summary>Mixing function of an XXTEA round.</summary>
    private static uint Mx(uint x, uint y, uint z, int p, uint e, uint[] k)
    {
        // The key index XORs the low two bits of p with e, both within 0 to 3, so it always
        // selects one of the four key words.
        return (
            (z >> 5 ^ y << 2) + (y >> 3 ^ z << 4) ^ (x ^ y) + (k[(p & 3) ^ e] ^ z)
        );
    }

    /// <summary>
    /// Example: 5 bytes pack into 2 words plus a length word of 5, so the output is 12 bytes; the
    /// output length is always a multiple of 4.
    /// </summary>
    public static Byte[] Encrypt(Byte[] text, Byte[] key)
    {
        UInt32[] keyWords;
        UInt32[] words;
        Byte[] vysledek;

        if (text.Length == 0)
        {
            vysledek = text;
        }
        else
        {
            words = ToUInt32Array(text, true);
            keyWords = ToUInt32Array(FixKey(key), false);
            EncryptBlock(words, keyWords);
            vysledek = ToByteArray(words, false);
        }

        return vysledek;
    }

    public static Byte[] Encrypt(String text, Byte[] key)
    {
        return Encrypt(encoding.GetBytes(text), key);
    }

    public static Byte[] Encrypt(Byte[] text, String key)
    {
        return Encrypt(text, encoding.GetBytes(key));
    }

    public static Byte[] Encrypt(String text, String key)
    {
        return Encrypt(encoding.GetBytes(text), encoding.GetBytes(key));
    }

    public static String EncryptToBase64(Byte[] text, Byte[] key)
    {
        return Convert.ToBase64String(Encrypt(text, key));
    }

    public static String EncryptTextToBase64(String text, Byte[] key)
    {
        return Convert.ToBase64String(Encrypt(text, key));
    }

    public static String EncryptToBase64ByTextKey(Byte[] text, String key)
    {
        return Convert.ToBase64String(Encrypt(text, key));
    }

    public static String EncryptTextToBase64ByTextKey(String text, String key)
    {
        return Convert.ToBase64String(Encrypt(text, key));
    }

    /// <summary>
    /// Returns null when the decrypted trailing word is not a length that fits the unpacked data
    /// words.
    /// </summary>
    public static Byte[] Decrypt(Byte[] sifrovanyText, Byte[] key)
    {
        Byte[] vratku;

        if (sifrovanyText.Length == 0)
        {
            vratku = sifrovanyText;
        }
        else
        {
            vratku = ToByteArray(DecryptBlock(ToUInt32Array(sifrovanyText, false), ToUInt32Array(FixKey(key), false)), true);
        }

        return vratku;
    }

    public static Byte[] Decrypt(Byte[] sifrovanyText, String key)
    {
        return Decrypt(sifrovanyText, encoding.GetBytes(key));
    }

    /// <summary>
    /// Base64 input is decoded first; text that is not valid Base64 throws FormatException.
    /// </summary>
    public static Byte[] Decrypt(String sifrovanyText, Byte[] key)
    {
        return Decrypt(Convert.FromBase64String(sifrovanyText), key);
    }

    public static Byte[] Decrypt(String sifrovanyText, String key)
    {
        return Decrypt(Convert.FromBase64String(sifrovanyText), key);
    }

    public static String DecryptToText(Byte[] sifrovanyText, Byte[] key)
    {
        return encoding.GetString(Decrypt(sifrovanyText, key));
    }

    public static String DecryptToTextByTextKey(Byte[] sifrovanyText, String key)
    {
        return encoding.GetString(Decrypt(sifrovanyText, key));
    }

    public static String DecryptTextToText(String sifrovanyText, Byte[] key)
    {
        return encoding.GetString(Decrypt(sifrovanyText, key));
    }

    public static String DecryptTextToTextByTextKey(String sifrovanyText, String key)
    {
        return encoding.GetString(Decrypt(sifrovanyText, key));
    }

    /// <summary>
    /// Mixes the words in place over 6 + 52/n rounds for n words and returns the same array; fewer
    /// than two words are left unchanged. With 3 words that is 6 + 17 = 23 rounds.
    /// </summary>
    private static UInt32[] EncryptBlock(UInt32[] v, UInt32[] k)
    {
        Int32 p;
        Int32 c;
        UInt32 sum;
        UInt32 e;
        UInt32 z;
        UInt32 y;

        if ((c = v.Length - 1) < 1)
            return v;

        y = default;
        z = v[c];
        ulong n = 6 + 52 / ((UInt32)c + 1);
        for (sum = 0; n-- > 0; )
        {
            // sum grows by the round constant each round, and e takes bits 2 and 3 of it, which
            // varies the key word that Mx picks.
            sum += 2654435769;
            e = (sum >> 2) & 3;
            for (p = 0; p < c; p++)
            {
                y = v[p + 1];
                z = (v[p] += Mx(sum, y, z, p, e, k));
            }
            // After the inner loop p equals c, so the last word is mixed with v[0] as its right
            // neighbour, which wraps around the array.
            y = v[0];
            z = (v[c] += Mx(sum, y, z, p, e, k));
        }

        return v;
    }
    private static UInt32[] DecryptBlock(UInt32[] v, UInt32[] k)
    {
        Int32 p;
        UInt32 sum;
        Int32 c;
        UInt32 e;
        UInt32 z;
        UInt32 y;

        if ((c = v.Length - 1) < 1)
            return v;

        z = v[0];
        y = default;
        // sum starts at the round count times the constant, wrapping modulo 2^32, and counts back
        // down to zero, undoing the rounds of EncryptBlock in reverse.
        for (sum = (UInt32)((ulong)(6 + 52 / ((UInt32)c + 1)) * 2654435769); sum != 0; sum -= 2654435769)
        {
            e = (sum >> 2) & 3;
            for (p = c; p > 0; p--)
            {
                y = v[p - 1];
                // Here y holds the left neighbour and z the word just restored, so passing them as
                // (z, y) keeps Mx's roles the same as in EncryptBlock.
                z = (v[p] -= Mx(sum, z, y, p, e, k));
            }
            y = v[c];
            z = (v[0] -= Mx(sum, z, y, p, e, k));
        }

        return v;
    }

    /// <summary>Fits the key into a 16-byte key for TEA.</summary>
    private static Byte[] FixKey(Byte[] key)
    {
        // Keys shorter than 16 bytes are zero-padded and longer ones are cut to their first 16
        // bytes; a 16-byte key is used as the same array.
        Byte[] vratit;

        if (key.Length == 16)
        {
            vratit = key;
        }
        else
        {
            vratit = new Byte[16];
            if (key.Length < 16)
            {
                key.CopyTo(vratit, 0);
            }
            else
            {
                Array.Copy(key, 0, vratit, 0, 16);
            }
        }

        return vratit;
    }

    private static UInt32[] ToUInt32Array(Byte[] data, Boolean includeLength)
    {
        Int32 c;
        Int32 n;
        UInt32[] result;

        c = data.Length;
        // The word count rounds up: 5 bytes need 2 words. With includeLength, one more word stores
        // the byte count.
        n = (c & 3) == 0 ? c >> 2 : (c >> 2) + 1;
        if (includeLength)
        {
            result = new UInt32[n + 1];
            result[n] = (UInt32)c;
        }
        else
        {
            result = new UInt32[n];
        }

        for (Int32 i = 0; i < c; i++)
        {
            // Byte i goes into word i/4 at bit 8*(i%4), so packing is little-endian and the unused
            // bytes of the last word stay zero.
            result[i >> 2] |= (UInt32)data[i] << ((i & 3) << 3);
        }

        return result;
    }
    private static Byte[] ToByteArray(UInt32[] data, Boolean includeLength)
    {
        Int32 n;
        Int32 m;
        Byte[] vratit;

        n = data.Length << 2;

        if (includeLength)
        {
            m = (Int32)data[data.Length - 1];
            n -= 4;
            // The stored length must fall within the last word of the data: 3 data words (12
            // bytes) accept lengths 9 to 12, and anything else returns null.
            if (m < n - 3 || m > n)
                return null;
            n = m;
        }
        vratit = new Byte[n];
        for (Int32 i = 0; i < n; i++)
        {
            vratit[i] = (Byte)(data[i >> 2] >> ((i & 3) << 3));
        }

        return vratit;
    }
}
