/*
 * Holds one process-wide table from characters to five-byte arrays, plus Add, which extends it at
 * run time without replacing any entry. Lookup is by exact character. Case variants, the ASCII and
 * full-width colons, and Latin and Greek capitals of the same shape are therefore separate keys,
 * each with its own array.
 */
using System.Collections.Generic;

namespace evvorio
{
	internal class UILedChars
	{
		/// <summary>
		/// readonly fixes only the reference; the dictionary itself stays mutable, which Add relies
		/// on. Every built-in value has exactly five elements, and the space entry, made by new
		/// byte[5], holds five zeros. Keys with equal contents still get separate array objects, so
		/// changing the elements of one entry leaves the others alone.
		/// </summary>
		public static readonly Dictionary<char, byte[]> Chars = new Dictionary<char, byte[]>
		{
			{
				' ',
				new byte[5]
			},
			{
				'!',
				new byte[5] { 0, 0, 250, 0, 0 }
			},
			{
				'"',
				new byte[5] { 0, 192, 0, 192, 0 }
			},
			{
				'#',
				new byte[5] { 40, 124, 40, 124, 40 }
			},
			{
				'$',
				new byte[5] { 36, 84, 254, 84, 72 }
			},
			{
				'%',
				new byte[5] { 100, 104, 16, 44, 76 }
			},
			{
				'&',
				new byte[5] { 108, 146, 170, 68, 10 }
			},
			{
				'\'',
				new byte[5] { 0, 32, 192, 0, 0 }
			},
			{
				'(',
				new byte[5] { 0, 0, 124, 130, 0 }
			},
			{
				')',
				new byte[5] { 0, 130, 124, 0, 0 }
			},
			{
				'*',
				new byte[5] { 84, 56, 254, 56, 84 }
			},
			{
				'+',
				new byte[5] { 16, 16, 124, 16, 16 }
			},
			{
				',',
				new byte[5] { 0, 2, 4, 0, 0 }
			},
			{
				'-',
				new byte[5] { 16, 16, 16, 16, 16 }
			},
			{
				'.',
				new byte[5] { 0, 0, 6, 6, 0 }
			},
			{
				'/',
				new byte[5] { 4, 8, 16, 32, 64 }
			},
			{
				'0',
				new byte[5] { 124, 138, 146, 162, 124 }
			},
			{
				'1',
				new byte[5] { 0, 66, 254, 2, 0 }
			},
			{
				'2',
				new byte[5] { 70, 138, 146, 146, 98 }
			},
			{
				'3',
				new byte[5] { 68, 146, 146, 146, 108 }
			},
			{
				'4',
				new byte[5] { 240, 16, 16, 16, 254 }
			},
			{
				'5',
				new byte[5] { 244, 146, 146, 146, 140 }
			},
			{
				'6',
				new byte[5] { 124, 146, 146, 146, 76 }
			},
			{
				'7',
				new byte[5] { 192, 128, 142, 144, 224 }
			},
			{
				'8',
				new byte[5] { 108, 146, 146, 146, 108 }
			},
			{
				'9',
				new byte[5] { 100, 146, 146, 146, 124 }
			},
			{
				':',
				new byte[5] { 0, 0, 36, 0, 0 }
			},
			{
				';',
				new byte[5] { 0, 2, 36, 0, 0 }
			},
			{
				'<',
				new byte[5] { 16, 40, 68, 130, 0 }
			},
			{
				'=',
				new byte[5] { 40, 40, 40, 40, 40 }
			},
			{
				'>',
				new byte[5] { 0, 130, 68, 40, 16 }
			},
			{
				'?',
				new byte[5] { 64, 128, 154, 144, 96 }
			},
			{
				'@',
				new byte[5] { 124, 146, 170, 186, 112 }
			},
			{
				'A',
				new byte[5] { 126, 144, 144, 144, 126 }
			},
			{
				'B',
				new byte[5] { 254, 146, 146, 146, 108 }
			},
			{
				'C',
				new byte[5] { 124, 130, 130, 130, 68 }
			},
			{
				'D',
				new byte[5] { 254, 130, 130, 130, 124 }
			},
			{
				'E',
				new byte[5] { 254, 146, 146, 146, 130 }
			},
			{
				'F',
				new byte[5] { 254, 144, 144, 144, 128 }
			},
			{
				'G',
				new byte[5] { 124, 130, 146, 146, 92 }
			},
			{
				'H',
				new byte[5] { 254, 16, 16, 16, 254 }
			},
			{
				'I',
				new byte[5] { 130, 130, 254, 130, 130 }
			},
			{
				'J',
				new byte[5] { 4, 2, 2, 2, 252 }
			},
			{
				'K',
				new byte[5] { 254, 16, 40, 68, 130 }
			},
			{
				'L',
				new byte[5] { 254, 2, 2, 2, 2 }
			},
			{
				'M',
				new byte[5] { 254, 64, 32, 64, 254 }
			},
			{
				'N',
				new byte[5] { 254, 32, 16, 8, 254 }
			},
			{
				'O',
				new byte[5] { 124, 130, 130, 130, 124 }
			},
			{
				'P',
				new byte[5] { 254, 144, 144, 144, 96 }
			},
			{
				'Q',
				new byte[5] { 124, 130, 130, 134, 126 }
			},
			{
				'R',
				new byte[5] { 254, 144, 144, 144, 110 }
			},
			{
				'S',
				new byte[5] { 100, 146, 146, 146, 76 }
			},
			{
				'T',
				new byte[5] { 128, 128, 254, 128, 128 }
			},
			{
				'U',
				new byte[5] { 252, 2, 2, 2, 252 }
			},
			{
				'V',
				new byte[5] { 224, 24, 6, 24, 224 }
			},
			{
				'W',
				new byte[5] { 252, 2, 12, 2, 252 }
			},
			{
				'X',
				new byte[5] { 198, 40, 16, 40, 198 }
			},
			{
				'Y',
				new byte[5] { 192, 32, 30, 32, 192 }
			},
			{
				'Z',
				new byte[5] { 134, 138, 146, 162, 194 }
			},
			{
				'[',
				new byte[5] { 0, 254, 130, 130, 0 }
			},
			{
				'\\',
				new byte[5] { 64, 32, 16, 8, 4 }
			},
			{
				']',
				new byte[5] { 0, 130, 130, 254, 0 }
			},
			{
				'^',
				new byte[5] { 32, 64, 128, 64, 32 }
			},
			{
				'_',
				new byte[5] { 2, 2, 2, 2, 2 }
			},
			{
				'`',
				new byte[5] { 0, 0, 192, 32, 0 }
			},
			{
				'°',
				new byte[5] { 0, 0, 64, 160, 64 }
			},
			{
				'a',
				new byte[5] { 4, 42, 42, 42, 30 }
			},
			{
				'b',
				new byte[5] { 254, 34, 34, 34, 28 }
			},
			{
				'c',
				new byte[5] { 28, 34, 34, 34, 20 }
			},
			{
				'd',
				new byte[5] { 28, 34, 34, 34, 254 }
			},
			{
				'e',
				new byte[5] { 28, 42, 42, 42, 24 }
			},
			{
				'f',
				new byte[5] { 16, 126, 144, 144, 64 }
			},
			{
				'g',
				new byte[5] { 16, 42, 42, 42, 28 }
			},
			{
				'h',
				new byte[5] { 254, 32, 32, 32, 30 }
			},
			{
				'i',
				new byte[5] { 0, 34, 190, 2, 0 }
			},
			{
				'j',
				new byte[5] { 0, 2, 188, 0, 0 }
			},
			{
				'k',
				new byte[5] { 254, 8, 8, 20, 34 }
			},
			{
				'l',
				new byte[5] { 0, 130, 254, 2, 0 }
			},
			{
				'm',
				new byte[5] { 62, 32, 62, 32, 30 }
			},
			{
				'n',
				new byte[5] { 62, 32, 32, 32, 30 }
			},
			{
				'o',
				new byte[5] { 28, 34, 34, 34, 28 }
			},
			{
				'p',
				new byte[5] { 62, 40, 40, 40, 16 }
			},
			{
				'q',
				new byte[5] { 16, 40, 40, 40, 62 }
			},
			{
				'r',
				new byte[5] { 62, 32, 32, 32, 16 }
			},
			{
				's',
				new byte[5] { 18, 42, 42, 42, 36 }
			},
			{
				't',
				new byte[5] { 32, 252, 34, 34, 0 }
			},
			{
				'u',
				new byte[5] { 60, 2, 2, 2, 62 }
			},
			{
				'v',
				new byte[5] { 56, 4, 2, 4, 56 }
			},
			{
				'w',
				new byte[5] { 60, 2, 12, 2, 60 }
			},
			{
				'x',
				new byte[5] { 34, 20, 8, 20, 34 }
			},
			{
				'y',
				new byte[5] { 34, 20, 8, 16, 32 }
			},
			{
				'z',
				new byte[5] { 34, 38, 42, 50, 34 }
			},
			{
				'{',
				new byte[5] { 0, 16, 108, 130, 0 }
			},
			{
				'|',
				new byte[5] { 0, 0, 254, 0, 0 }
			},
			{
				'}',
				new byte[5] { 0, 130, 108, 16, 0 }
			},
			{
				'~',
				new byte[5] { 64, 128, 64, 32, 64 }
			},
			{
				'Κ',
				new byte[5] { 254, 16, 40, 68, 130 }
			},
			{
				'Χ',
				new byte[5] { 198, 40, 16, 40, 198 }
			},
			{
				'Υ',
				new byte[5] { 192, 32, 30, 32, 192 }
			},
			{
				'Μ',
				new byte[5] { 254, 64, 32, 64, 254 }
			},
			{
				'Γ',
				new byte[5] { 254, 128, 128, 128, 128 }
			},
			{
				'Ν',
				new byte[5] { 254, 32, 16, 8, 254 }
			},
			{
				'Ξ',
				new byte[5] { 130, 146, 146, 146, 130 }
			},
			{
				'Ο',
				new byte[5] { 124, 130, 130, 130, 124 }
			},
			{
				'Θ',
				new byte[5] { 124, 146, 146, 146, 124 }
			},
			{
				'Π',
				new byte[5] { 254, 128, 128, 128, 254 }
			},
			{
				'Ρ',
				new byte[5] { 254, 144, 144, 144, 96 }
			},
			{
				'Ω',
				new byte[5] { 122, 142, 128, 142, 122 }
			},
			{
				'Ψ',
				new byte[5] { 240, 8, 254, 8, 240 }
			},
			{
				'Ι',
				new byte[5] { 130, 130, 254, 130, 130 }
			},
			{
				'∞',
				new byte[5] { 56, 68, 56, 68, 56 }
			},
			{
				'Α',
				new byte[5] { 126, 144, 144, 144, 126 }
			},
			{
				'Δ',
				new byte[5] { 14, 50, 194, 50, 14 }
			},
			{
				'Λ',
				new byte[5] { 14, 48, 192, 48, 14 }
			},
			{
				'Ε',
				new byte[5] { 254, 146, 146, 146, 130 }
			},
			{
				'Η',
				new byte[5] { 254, 16, 16, 16, 254 }
			},
			{
				'Φ',
				new byte[5] { 56, 68, 254, 68, 56 }
			},
			{
				'Β',
				new byte[5] { 254, 146, 146, 146, 108 }
			},
			{
				'Τ',
				new byte[5] { 128, 128, 254, 128, 128 }
			},
			{
				'Ζ',
				new byte[5] { 134, 138, 146, 162, 194 }
			},
			{
				'Σ',
				new byte[5] { 198, 170, 146, 130, 130 }
			},
			{
				'：',
				new byte[5] { 0, 0, 36, 0, 0 }
			},
			{
				'℃',
				new byte[5] { 128, 120, 68, 68, 68 }
			}
		};

		/// <summary>
		/// Stores the array only when the key is absent. For a key already present, whether built
		/// in or added earlier, it returns without replacing anything or signalling, so the first
		/// array stored for a character stays. The array is kept by reference with no check on
		/// length or null, so later changes to the caller's array show up in the table.
		/// </summary>
		public static void Add(char key, byte[] bytes)
		{
			// Example: Add('A', x) leaves the built-in entry for 'A' in place, and calling Add
			// twice with the same new key keeps the first array.
			if (!Chars.ContainsKey(key))
			{
				Chars.Add(key, bytes);
			}
		}
	}
}
