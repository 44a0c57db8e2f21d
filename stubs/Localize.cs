// Stand-in for I2 Localization's Localize component (outside code that can't be had): only the members the game calls.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
	/// <summary>
	/// Shows a term's text in the Text beside it (on the same object). The texts come from Terms,
	/// a table the scene fills; a term missing from it shows as itself.
	/// </summary>
	public class Localize : MonoBehaviour
	{
		[System.Serializable]
		public class TermText
		{
			public string Term;
			public string Text;

			public TermText(string term, string text)
			{
				Term = term;
				Text = text;
			}
		}

		public List<TermText> Terms = new List<TermText>();
		public string mTerm = "";
		public string mTermSecondary = "";

		/// <summary>A null or empty term leaves the current one as it is; the secondary term (a font) is only kept.</summary>
		public void SetTerm(string primary, string secondary)
		{
			if (!string.IsNullOrEmpty(primary))
				mTerm = primary;
			if (!string.IsNullOrEmpty(secondary))
				mTermSecondary = secondary;
			Text text = GetComponent<Text>();
			if (text)
				text.text = Translation(mTerm);
		}

		string Translation(string term)
		{
			foreach (TermText entry in Terms)
				if (entry.Term == term)
					return entry.Text;
			return term;
		}
	}
}
