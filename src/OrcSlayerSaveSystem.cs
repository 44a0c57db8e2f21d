/*
 * Copies a fixed set of PlayerPrefs keys to an XML text file under Application.dataPath and back
 * again. The keys cover levels, bolt counts, kill stats, experience, keyboard and joystick
 * bindings, and a few settings. Start only makes sure the file exists; when it is missing, Start
 * creates it and fills it from current PlayerPrefs, or from the defaults in WriteDetailsToFile.
 * WriteDetailsToFile builds the XML, passes it through EncryptorDecryptor.EncryptDecrypt and
 * overwrites the file. GrabDetailsFromFile reads the file, runs the same call on it when needed,
 * and replaces PlayerPrefs with the parsed values. Element names double as PlayerPrefs keys, so
 * the two methods must keep them identical.
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class OrcSlayerSaveSystem : MonoBehaviour {
	/// <summary>
	/// The file name is joined to Application.dataPath with a "/" in all three methods, so it is
	/// meant as a bare file name rather than a path.
	/// </summary>
	public string File_Name = "OrcSlayerPrefs.ostf";

	// Use this for initialization
	void Start () {
		// An existing file is left untouched and its contents are not loaded here, so
		// GrabDetailsFromFile has to be called elsewhere for them to reach PlayerPrefs.
		if (File.Exists (Application.dataPath + "/" + File_Name)) {			
				
		} else {
			// File.Create returns an open FileStream; closing it at once releases the handle so
			// the StreamWriter in WriteDetailsToFile can open the same path.
			File.Create (Application.dataPath + "/"+File_Name).Close ();
			// A newly created file holds whatever PlayerPrefs holds now, and each absent key is
			// written as its default from WriteDetailsToFile, e.g. CurrentLevel 1 and ExpReqNext
			// 20.
			WriteDetailsToFile();
		}

	}

	/// <summary>
	/// Every element read below must exist and parse. For a missing tag,
	/// GetElementsByTagName(...)[0] is null and reading InnerText throws NullReferenceException; a
	/// non-numeric value makes int.Parse or float.Parse throw FormatException.
	/// </summary>
	public void GrabDetailsFromFile(){
		// PlayerPrefs is cleared before the file is even opened, so any key not in the file is
		// lost, and if reading or parsing below throws, PlayerPrefs stays empty.
		PlayerPrefs.DeleteAll ();
		StreamReader reader=new StreamReader (Application.dataPath + "/"+File_Name);
	    string theLineOfText = reader.ReadToEnd ();
		reader.Close ();

		// Text that contains "OrcSlayer", as the plain root element OrcSlayerPrefs does, is parsed
		// as is; any other text first goes through EncryptorDecryptor.EncryptDecrypt, the same
		// call WriteDetailsToFile applies before writing.
		if(!theLineOfText.Contains("OrcSlayer")){
			theLineOfText = EncryptorDecryptor.EncryptDecrypt(theLineOfText);
		}
		XmlDocument doc = new XmlDocument();
		// With XmlResolver set to null, LoadXml does not fetch external resources such as DTDs
		// referenced from the file.
		doc.XmlResolver = null;
		doc.LoadXml(theLineOfText );

		// Numeric elements are written with \r\n inside their tags; Trim strips that padding
		// before int.Parse sees the value.
		int _playerHealthLevel = int.Parse(doc.GetElementsByTagName ("PlayerHealthLevel") [0].InnerText.Trim());
		int _playerRateOfFire = int.Parse( doc.GetElementsByTagName ("PlayerRateOfFire") [0].InnerText.Trim());
		int _standardBoltLevel = int.Parse (doc.GetElementsByTagName ("StandardBoltLevel") [0].InnerText.Trim());
		int _fireBoltLevel = int.Parse( doc.GetElementsByTagName ("FireBoltLevel") [0].InnerText.Trim());
		int _thunderBoltLevel = int.Parse( doc.GetElementsByTagName ("ThunderBoltLevel") [0].InnerText.Trim());
		int _magicBoltLevel = int.Parse( doc.GetElementsByTagName ("MagicBoltLevel") [0].InnerText.Trim());
		int _fireBoltCount = int.Parse( doc.GetElementsByTagName ("FireBoltCount") [0].InnerText.Trim());
		int _thunderBoltCount = int.Parse (doc.GetElementsByTagName ("ThunderBoltCount") [0].InnerText.Trim());
		int _magicBoltCount = int.Parse( doc.GetElementsByTagName ("MagicBoltCount") [0].InnerText.Trim());
		int _wepUnlocked = int.Parse( doc.GetElementsByTagName ("WepUnlocked") [0].InnerText.Trim());
		int _totalKills = int.Parse (doc.GetElementsByTagName ("TotalKills") [0].InnerText.Trim());
		int _bodyKills = int.Parse( doc.GetElementsByTagName ("BodyKills") [0].InnerText.Trim());
		int _bodyShots = int.Parse( doc.GetElementsByTagName ("BodyShots") [0].InnerText.Trim());
		int _crotchKills = int.Parse( doc.GetElementsByTagName ("CrotchKills") [0].InnerText.Trim());
		int _crotchShots = int.Parse (doc.GetElementsByTagName ("CrotchShots") [0].InnerText.Trim());
		int _headshots = int.Parse( doc.GetElementsByTagName ("HeadShots") [0].InnerText.Trim());
		int _headKills = int.Parse( doc.GetElementsByTagName ("HeadKills") [0].InnerText.Trim());
		int _pigKills = int.Parse( doc.GetElementsByTagName ("PigKills") [0].InnerText.Trim());
		int _currentLevel = int.Parse (doc.GetElementsByTagName ("CurrentLevel") [0].InnerText.Trim());
		// Floats are parsed with the current culture, the same culture the string concatenation in
		// WriteDetailsToFile used to format them.
		float _expReqNext = float.Parse (doc.GetElementsByTagName ("ExpReqNext") [0].InnerText.Trim());
		// An ExpReqNext of 0 becomes 20, the same default WriteDetailsToFile writes when the key
		// is absent; a file holding 0 therefore yields 20 in PlayerPrefs.
		if (_expReqNext == 0)
			_expReqNext = 20;
		float _expCurrent = float.Parse(doc.GetElementsByTagName ("ExpCurrent") [0].InnerText.Trim());

		//All controls
		string attackControlKeyboard = doc.GetElementsByTagName ("AttackControlKeyboard") [0].InnerText.Trim ();
		string zoomControlKeyboard = doc.GetElementsByTagName ("ZoomControlKeyboard") [0].InnerText.Trim ();
		string jumpControlKeyboard = doc.GetElementsByTagName ("JumpControlKeyboard") [0].InnerText.Trim ();
		string runControlKeyboard = doc.GetElementsByTagName ("RunControlKeyboard") [0].InnerText.Trim ();
		string pauseControlKeyboard = doc.GetElementsByTagName ("PauseControlKeyboard") [0].InnerText.Trim ();
		string attrMenuControlKeyboard = doc.GetElementsByTagName ("AttrMenuControlKeyboard") [0].InnerText.Trim ();
		string cycleBoltControlKeyboard = doc.GetElementsByTagName ("CycleBoltControlKeyboard") [0].InnerText.Trim ();
		string swapMainWepControlKeyboard = doc.GetElementsByTagName ("SwapMainWepControlKeyboard") [0].InnerText.Trim ();
		// This element is named TorchKeyboard, without "Control", and the same name is used as the
		// PlayerPrefs key and in WriteDetailsToFile.
		string torchControlKeyboard = doc.GetElementsByTagName ("TorchKeyboard") [0].InnerText.Trim ();

		string attackControlJoystick = doc.GetElementsByTagName ("AttackControlJoystick") [0].InnerText.Trim ();
		string zoomControlJoystick = doc.GetElementsByTagName ("ZoomControlJoystick") [0].InnerText.Trim ();
		string jumpControlJoystick = doc.GetElementsByTagName ("JumpControlJoystick") [0].InnerText.Trim ();
		string runControlJoystick = doc.GetElementsByTagName ("RunControlJoystick") [0].InnerText.Trim ();
		string pauseControlJoystick = doc.GetElementsByTagName ("PauseControlJoystick") [0].InnerText.Trim ();
		string attrMenuControlJoystick = doc.GetElementsByTagName ("AttrMenuControlJoystick") [0].InnerText.Trim ();
		// The tag names CycleBoltontrolJoystick and SwampMainWepControlJoystick (next line) are
		// spelled identically here, in the PlayerPrefs keys below and in WriteDetailsToFile;
		// changing one spelling alone makes that lookup return null.
		string cycleBoltControlJoystick = doc.GetElementsByTagName ("CycleBoltontrolJoystick") [0].InnerText.Trim ();
		string swapMainWepControlJoystick = doc.GetElementsByTagName ("SwampMainWepControlJoystick") [0].InnerText.Trim ();
		string torchControlJoystick = doc.GetElementsByTagName ("TorchJoystick") [0].InnerText.Trim ();

		float sensitivity = float.Parse(doc.GetElementsByTagName ("SensitivitySettings") [0].InnerText.Trim());
		int invertY = int.Parse( doc.GetElementsByTagName ("InvertY") [0].InnerText.Trim());
		float menuMusic = float.Parse (doc.GetElementsByTagName ("MainMenuMusic") [0].InnerText.Trim());
		float sfxMusic = float.Parse( doc.GetElementsByTagName ("SFXMusic") [0].InnerText.Trim());
		int gameDificulty = int.Parse( doc.GetElementsByTagName ("DifSettings") [0].InnerText.Trim());

		// Each value is stored under a key identical to its tag name, so a file written by
		// WriteDetailsToFile comes back into the same keys it was built from.
		PlayerPrefs.SetInt ("CurrentLevel", _currentLevel);
		PlayerPrefs.SetInt ("PlayerHealthLevel", _playerHealthLevel);
		PlayerPrefs.SetInt ("PlayerRateOfFire", _playerRateOfFire);
		PlayerPrefs.SetInt ("StandardBoltLevel", _standardBoltLevel);
		PlayerPrefs.SetInt ("FireBoltLevel", _fireBoltLevel);
		PlayerPrefs.SetInt ("ThunderBoltLevel", _thunderBoltLevel);
		PlayerPrefs.SetInt ("MagicBoltLevel", _magicBoltLevel);
		PlayerPrefs.SetFloat ("ExpReqNext", _expReqNext);
		PlayerPrefs.SetFloat ("ExpCurrent", _expCurrent);
		PlayerPrefs.SetInt ("FireBoltCount", _fireBoltCount);
		PlayerPrefs.SetInt ("ThunderBoltCount", _thunderBoltCount);
		PlayerPrefs.SetInt ("MagicBoltCount", _magicBoltCount);
		PlayerPrefs.SetInt ("TotalKills", _totalKills);
		PlayerPrefs.SetInt ("BodyKills", _bodyKills);
		PlayerPrefs.SetInt ("BodyShots", _bodyShots);
		PlayerPrefs.SetInt ("CrotchKills", _crotchKills);
		PlayerPrefs.SetInt ("CrotchShots", _crotchShots);
		PlayerPrefs.SetInt ("HeadShots", _headshots);
		PlayerPrefs.SetInt ("HeadKills", _headKills);
		PlayerPrefs.SetInt ("PigKills", _pigKills);
		PlayerPrefs.SetInt ("WepUnlocked", _wepUnlocked);

		// Binding strings are copied as text; nothing here checks that they are valid key or
		// button names.
		PlayerPrefs.SetString ("AttackControlKeyboard", attackControlKeyboard);
		PlayerPrefs.SetString ("ZoomControlKeyboard", zoomControlKeyboard);
		PlayerPrefs.SetString ("JumpControlKeyboard", jumpControlKeyboard);
		PlayerPrefs.SetString ("RunControlKeyboard", runControlKeyboard);
		PlayerPrefs.SetString ("PauseControlKeyboard", pauseControlKeyboard);
		PlayerPrefs.SetString ("AttrMenuControlKeyboard", attrMenuControlKeyboard);
		PlayerPrefs.SetString ("CycleBoltControlKeyboard", cycleBoltControlKeyboard);
		PlayerPrefs.SetString ("SwapMainWepControlKeyboard", swapMainWepControlKeyboard);
		PlayerPrefs.SetString ("TorchKeyboard", torchControlKeyboard);

		PlayerPrefs.SetString ("AttackControlJoystick", attackControlJoystick);
		PlayerPrefs.SetString ("ZoomControlJoystick", zoomControlJoystick);
		PlayerPrefs.SetString ("JumpControlJoystick", jumpControlJoystick);
		PlayerPrefs.SetString ("RunControlJoystick", runControlJoystick);
		PlayerPrefs.SetString ("PauseControlJoystick", pauseControlJoystick);
		PlayerPrefs.SetString ("AttrMenuControlJoystick", attrMenuControlJoystick);
		PlayerPrefs.SetString ("CycleBoltontrolJoystick", cycleBoltControlJoystick);
		PlayerPrefs.SetString ("SwampMainWepControlJoystick", swapMainWepControlJoystick);
		PlayerPrefs.SetString ("TorchJoystick", torchControlJoystick);

		PlayerPrefs.SetFloat ("SensitivitySettings", sensitivity);
		PlayerPrefs.SetInt ("InvertY", invertY);
		PlayerPrefs.SetFloat ("MainMenuMusic", menuMusic);
		PlayerPrefs.SetFloat ("SFXMusic", sfxMusic);
		PlayerPrefs.SetInt ("DifSettings", gameDificulty);
		
	}

	/// <summary>
	/// Serialises the listed PlayerPrefs keys into one XML string and replaces the file with it.
	/// Each Get default is what an absent key becomes in the file: 0 for stats and counts, 1 for
	/// CurrentLevel, DifSettings and both volumes, 5 for SensitivitySettings, 20 for ExpReqNext,
	/// and fixed key or button names for bindings.
	/// </summary>
	public void WriteDetailsToFile(){
		// A StreamWriter given only a path overwrites an existing file rather than appending, so
		// each call replaces the whole save.
		StreamWriter writer = new StreamWriter (Application.dataPath + "/"+File_Name);
		string output = string.Empty;

		// Only the stat elements get \r\n around their values; bindings and settings are written
		// inline, and GrabDetailsFromFile trims both forms alike. Element order differs from the
		// read order, which does not matter because each element is looked up by tag name.
		output = "<?xml version='1.0' encoding='utf-8' ?>"
			+"<OrcSlayerPrefs>"
			+"<PlayerHealthLevel>\r\n"
			+PlayerPrefs.GetInt("PlayerHealthLevel",0)+"\r\n"
				+"</PlayerHealthLevel>\r\n"
				+"<PlayerRateOfFire>\r\n"
				+PlayerPrefs.GetInt("PlayerRateOfFire",0)+"\r\n"
				+"</PlayerRateOfFire>\r\n"
				+"<StandardBoltLevel>\r\n"
				+PlayerPrefs.GetInt("StandardBoltLevel",0)+"\r\n"
				+"</StandardBoltLevel>\r\n"
				+"<FireBoltLevel>\r\n"
				+PlayerPrefs.GetInt("FireBoltLevel",0)+"\r\n"
				+"</FireBoltLevel>\r\n"
				+"<ThunderBoltLevel>\r\n"
				+PlayerPrefs.GetInt("ThunderBoltLevel",0)+"\r\n"
				+"</ThunderBoltLevel>\r\n"
				+"<MagicBoltLevel>\r\n"
				+PlayerPrefs.GetInt("MagicBoltLevel",0)+"\r\n"
				+"</MagicBoltLevel>\r\n"
				+"<ExpReqNext>\r\n"
				+PlayerPrefs.GetFloat("ExpReqNext",20)+"\r\n"
				+"</ExpReqNext>\r\n"
				+"<ExpCurrent>\r\n"
				+PlayerPrefs.GetFloat("ExpCurrent",0)+"\r\n"
				+"</ExpCurrent>\r\n"
				+"<FireBoltCount>\r\n"
				+PlayerPrefs.GetInt("FireBoltCount",0)+"\r\n"
				+"</FireBoltCount>\r\n"
				+"<ThunderBoltCount>\r\n"
				+PlayerPrefs.GetInt("ThunderBoltCount",0)+"\r\n"
				+"</ThunderBoltCount>\r\n"
				+"<MagicBoltCount>\r\n"
				+PlayerPrefs.GetInt("MagicBoltCount",0)+"\r\n"
				+"</MagicBoltCount>\r\n"
				+"<TotalKills>\r\n"
				+PlayerPrefs.GetInt("TotalKills",0)+"\r\n"
				+"</TotalKills>\r\n"
				+"<BodyKills>\r\n"
				+PlayerPrefs.GetInt("BodyKills",0)+"\r\n"
				+"</BodyKills>\r\n"
				+"<BodyShots>\r\n"
				+PlayerPrefs.GetInt("BodyShots",0)+"\r\n"
				+"</BodyShots>\r\n"
				+"<CrotchKills>\r\n"
				+PlayerPrefs.GetInt("CrotchKills",0)+"\r\n"
				+"</CrotchKills>\r\n"
				+"<CrotchShots>\r\n"
				+PlayerPrefs.GetInt("CrotchShots",0)+"\r\n"
				+"</CrotchShots>\r\n"
				+"<HeadShots>\r\n"
				+PlayerPrefs.GetInt("HeadShots",0)+"\r\n"
				+"</HeadShots>\r\n"
				+"<HeadKills>\r\n"
				+PlayerPrefs.GetInt("HeadKills",0)+"\r\n"
				+"</HeadKills>\r\n"
				+"<PigKills>\r\n"
				+PlayerPrefs.GetInt("PigKills",0)+"\r\n"
				+"</PigKills>\r\n"
				+"<WepUnlocked>\r\n"
				+PlayerPrefs.GetInt("WepUnlocked",0)+"\r\n"
				+"</WepUnlocked>\r\n"
				+"<CurrentLevel>\r\n"
				+PlayerPrefs.GetInt("CurrentLevel",1)+"\r\n"
				+"</CurrentLevel>\r\n"

				+"<AttackControlKeyboard>"+PlayerPrefs.GetString("AttackControlKeyboard","Mouse0")+ "</AttackControlKeyboard>"
				+"<ZoomControlKeyboard>"+PlayerPrefs.GetString("ZoomControlKeyboard","Mouse1")+ "</ZoomControlKeyboard>"
				+"<JumpControlKeyboard>"+PlayerPrefs.GetString("JumpControlKeyboard","Space")+ "</JumpControlKeyboard>"
				+"<RunControlKeyboard>"+PlayerPrefs.GetString("RunControlKeyboard","LeftShift")+ "</RunControlKeyboard>"
				+"<PauseControlKeyboard>"+PlayerPrefs.GetString("PauseControlKeyboard","Escape")+ "</PauseControlKeyboard>"
				+"<AttrMenuControlKeyboard>"+PlayerPrefs.GetString("AttrMenuControlKeyboard","G")+ "</AttrMenuControlKeyboard>"
				+"<CycleBoltControlKeyboard>"+PlayerPrefs.GetString("CycleBoltControlKeyboard","F")+ "</CycleBoltControlKeyboard>"
				+"<SwapMainWepControlKeyboard>"+PlayerPrefs.GetString("SwapMainWepControlKeyboard","E")+ "</SwapMainWepControlKeyboard>"
				+"<TorchKeyboard>"+PlayerPrefs.GetString("TorchKeyboard","T")+ "</TorchKeyboard>"

				+"<SensitivitySettings>"+PlayerPrefs.GetFloat("SensitivitySettings",5)+ "</SensitivitySettings>"
				+"<InvertY>"+PlayerPrefs.GetInt("InvertY",0)+ "</InvertY>"
				+"<MainMenuMusic>"+PlayerPrefs.GetFloat("MainMenuMusic",1)+ "</MainMenuMusic>"
				+"<SFXMusic>"+PlayerPrefs.GetFloat("SFXMusic",1)+ "</SFXMusic>"
				+"<DifSettings>"+PlayerPrefs.GetInt("DifSettings",1)+ "</DifSettings>"

				+"<AttackControlJoystick>"+PlayerPrefs.GetString("AttackControlJoystick","JoystickButton0")+ "</AttackControlJoystick>"
				+"<ZoomControlJoystick>"+PlayerPrefs.GetString("ZoomControlJoystick","JoystickButton5")+ "</ZoomControlJoystick>"
				+"<JumpControlJoystick>"+PlayerPrefs.GetString("JumpControlJoystick","JoystickButton0")+ "</JumpControlJoystick>"
				+"<RunControlJoystick>"+PlayerPrefs.GetString("RunControlJoystick","JoystickButton8")+ "</RunControlJoystick>"
				+"<PauseControlJoystick>"+PlayerPrefs.GetString("PauseControlJoystick","JoystickButton7")+ "</PauseControlJoystick>"
				+"<AttrMenuControlJoystick>"+PlayerPrefs.GetString("AttrMenuControlJoystick","JoystickButton3")+ "</AttrMenuControlJoystick>"
				+"<CycleBoltontrolJoystick>"+PlayerPrefs.GetString("CycleBoltontrolJoystick","JoystickButton1")+ "</CycleBoltontrolJoystick>"
				+"<SwampMainWepControlJoystick>"+PlayerPrefs.GetString("SwampMainWepControlJoystick","JoystickButton4")+ "</SwampMainWepControlJoystick>"
				+"<TorchJoystick>"+PlayerPrefs.GetString("TorchJoystick","JoystickButton2")+ "</TorchJoystick>"
			+"</OrcSlayerPrefs>";

		// The text written to disk is the output of EncryptorDecryptor.EncryptDecrypt;
		// GrabDetailsFromFile checks that text for the OrcSlayer marker to decide whether to run
		// the call again.
		output = EncryptorDecryptor.EncryptDecrypt (output);
		writer.Write (output);
		// Close flushes the buffered text; without it the file could be left empty or partly
		// written.
		writer.Close();

	}


	
}
