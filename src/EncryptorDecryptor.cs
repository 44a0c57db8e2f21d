/// <summary>
/// The save file's encoding. Each character is XORed with the key, so the same call encodes and
/// decodes. Only characters below U+0800 and their images in U+2000 to U+27FF are touched: the two
/// ranges swap, so every result is a plain BMP character (never a surrogate) that survives a UTF-8
/// write and read, and ASCII text such as the XML root name never appears in the output.
/// </summary>
public static class EncryptorDecryptor
{
	// Every key character keeps the 0x2000 bit and stays below 0x0800 otherwise.
	private static readonly int[] Key = { 0x2000 | 'K', 0x2000 | 'r', 0x2000 | 'u', 0x2000 | 'm', 0x2000 | 'p' };

	public static string EncryptDecrypt(string text)
	{
		char[] chars = text.ToCharArray();
		for (int i = 0; i < chars.Length; i++)
		{
			int c = chars[i];
			// Characters outside both ranges (surrogate pairs included) are left as they are.
			if (c < 0x0800 || (c >= 0x2000 && c < 0x2800))
			{
				chars[i] = (char)(c ^ Key[i % Key.Length]);
			}
		}
		return new string(chars);
	}
}
