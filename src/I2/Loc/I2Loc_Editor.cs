/*
 * Declares localization enums; TranslationFlag values are bit masks, and AutoTranslated_All (255)
 * covers both the Normal (1) and Touch (2) bits.
 */
using UnityEngine;
using I2.Loc.SimpleJSON;

namespace I2.Loc
{
	public enum TranslationFlag
	{
		AutoTranslated_Normal = 1,
		AutoTranslated_Touch = 2,
		AutoTranslated_All = 255
	}

	public enum eSpreadsheetUpdateMode
	{
		None,
		Replace,
		Merge,
		AddNewTerms
	}

	public enum eTermType
	{
		Text,
		Font,
		Texture,
		AudioClip,
		GameObject,
		Sprite,
		Object
	}
}
