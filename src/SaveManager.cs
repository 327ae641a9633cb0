/*
 * Keeps the game's settings and progress in one byte array, built on the first GetInstance call,
 * which loads it from a file under Application.persistentDataPath or creates defaults and writes
 * them out. Properties read and write fixed offsets in that array, with multi-byte values stored
 * high byte first by the conversion helpers. Changes live only in memory until Save serializes the
 * whole array over the file. The first four bytes hold a format version, and files with an older
 * version are copied into a 440-byte array and restamped.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class SaveManager
{
	/// <summary>
	/// Stays null until the first GetInstance call, then that one instance is returned for every
	/// later call.
	/// </summary>
	private static SaveManager m_Instance;

	/// <summary>
	/// Layout: bytes 0–3 hold the version, 7–8 LevelsCompleted, 9–10 LevelsCompletedAtLastAdView,
	/// 13–14 CurrentWorld, flags sit at Constants offsets, and level progress takes two bytes per
	/// level from SAVE_MANAGER_LEVEL_STARTING_POINT.
	/// </summary>
	private byte[] m_Data;

	/// <summary>
	/// The constructor is private, so only GetInstance creates the object, and Load fills m_Data
	/// before any property can touch it.
	/// </summary>
	private SaveManager()
	{
		Load ();
	}
	
	public static SaveManager GetInstance()
	{
		if (m_Instance == null) 
		{
			m_Instance = new SaveManager();
		}
		
		return m_Instance;
	}

	/// <summary>
	/// Refuses any type but byte[] that a save file names with SerializationException, so none is
	/// built. Strings and arrays of primitives never reach a binder; Load refuses those once read.
	/// </summary>
	private sealed class SaveDataBinder : SerializationBinder
	{
		public override Type BindToType(string AssemblyName, string TypeName)
		{
			if(TypeName == typeof(byte[]).FullName)
			{
				return typeof(byte[]);
			}

			throw new SerializationException("Unexpected type in save file: " + TypeName);
		}
	}

	private void Load()
	{
		if(File.Exists(Application.persistentDataPath + Constants.SAVE_MANAGER_FILE_NAME))
		{
			//we've got a save file. First, read it
			byte[] SaveData;
			BinaryFormatter Formatter = new BinaryFormatter();
			Formatter.Binder = new SaveDataBinder();
			
			using FileStream File = System.IO.File.Open(Application.persistentDataPath + Constants.SAVE_MANAGER_FILE_NAME, FileMode.Open);
			
			object Contents = Formatter.Deserialize(File);
			
			File.Close();

			SaveData = Contents as byte[] ?? throw new SerializationException("Unexpected type in save file: " + Contents?.GetType());

			// The version is read big-endian, so bytes 0,0,1,2 give (1<<8)|2 = 258.
			if(FourBytesToUInt(SaveData[0],SaveData[1],SaveData[2],SaveData[3]) < Constants.SAVE_MANAGER_CURRENT_VERSION)
			{
				//old save file
				m_Data = new byte[440];
				for(int Index = 0;Index < m_Data.Length;Index++)
				{
					m_Data[Index] = 0;
				}
				
				// Copies up to the shorter length: a 300-byte file keeps its bytes and leaves
				// 300–439 zero, while a longer file is cut to 440.
				for(int Index = 0;Index < m_Data.Length && Index < SaveData.Length;Index++)
				{
					m_Data[Index] = SaveData[Index];
				}

				// The new version stamp exists only in memory until Save is called.
				byte[] NewFileFormatBytes = UIntToFourBytes(Constants.SAVE_MANAGER_CURRENT_VERSION);
				
				for(int Index = 0;Index < 4;Index++)
				{
					m_Data[Index] = NewFileFormatBytes[Index];
				}
			}
			else
			{
				// A current-version file is used at whatever length it was saved, which is why
				// GetLevelProgress checks the array length.
				m_Data = SaveData;
			}

			// A world of 0 counts as unset and becomes 1 for both upgraded and current files.
			if(CurrentWorld == 0)
			{
				CurrentWorld = 1;
			}
		}
		else
		{
			//no save file exists, create a default one

			m_Data = new byte[440];

			byte[] NewFileFormatBytes = UIntToFourBytes(Constants.SAVE_MANAGER_CURRENT_VERSION);
			
			for(int Index = 0;Index < 4;Index++)
			{
				m_Data[Index] = NewFileFormatBytes[Index];
			}

			// Defaults are sound and music on and the grid not on top.
			m_Data[Constants.SAVE_MANAGER_SOUND_ON_LOCATION] = 1;
			m_Data[Constants.SAVE_MANAGER_MUSIC_ON_LOCATION] = 1;
			m_Data[Constants.SAVE_MANAGER_GRID_ON_TOP_LOCATION] = 0;

			LevelsCompleted = 0;
			LevelsCompletedAtLastAdView = 0;

			TutorialCompleted = false;

			CurrentWorld = 1;

			for(int Index = Constants.SAVE_MANAGER_ZEROS_START_LOCATION;Index < m_Data.Length;Index++)
			{
				m_Data[Index] = 0;
			}

			// Writing the defaults at once means the next launch takes the file branch.
			Save ();
		}
	}

	/// <summary>
	/// File.Create replaces any existing file, and the array goes out as a single byte[] object,
	/// the one form Load accepts.
	/// </summary>
	public void Save()
	{
		BinaryFormatter Formatter = new BinaryFormatter();
		
		FileStream File = System.IO.File.Create(Application.persistentDataPath + Constants.SAVE_MANAGER_FILE_NAME);
		
		Formatter.Serialize(File, m_Data);
		
		File.Close();

		Debug.Log(Application.persistentDataPath + Constants.SAVE_MANAGER_FILE_NAME);
	}

	public bool SoundOn
	{
		get{return m_Data[Constants.SAVE_MANAGER_SOUND_ON_LOCATION] > 0;}
		set{m_Data[Constants.SAVE_MANAGER_SOUND_ON_LOCATION] = (byte)(value == false ? 0 : 1);}
	}

	public bool MusicOn
	{
		get{return m_Data[Constants.SAVE_MANAGER_MUSIC_ON_LOCATION] > 0;}
		// Besides storing the flag, this starts the music fade, so a SoundManager must have run
		// Awake first or GetInstance returns null.
		set{m_Data[Constants.SAVE_MANAGER_MUSIC_ON_LOCATION] = (byte)(value == false ? 0 : 1); SoundManager.GetInstance().SetMusicPlaying(value);}
	}

	public bool GridOnTop
	{
		get{return m_Data[Constants.SAVE_MANAGER_GRID_ON_TOP_LOCATION] > 0;}
		set{m_Data[Constants.SAVE_MANAGER_GRID_ON_TOP_LOCATION] = (byte)(value == false ? 0 : 1);}
	}

	public ushort LevelsCompleted
	{
		get{return TwoBytesToUShort(m_Data[7],m_Data[8]);}
		set{byte[] NewBytes = UShortToTwoBytes(value); m_Data[7] = NewBytes[0];m_Data[8] = NewBytes[1];}
	}

	public ushort LevelsCompletedAtLastAdView
	{
		get{return TwoBytesToUShort(m_Data[9],m_Data[10]);}
		set{byte[] NewBytes = UShortToTwoBytes(value); m_Data[9] = NewBytes[0];m_Data[10] = NewBytes[1];}
	}

	public bool TutorialCompleted
	{
		get{return m_Data[Constants.SAVE_MANAGER_TUTORIAL_COMPLETED_LOCATION] > 0;}
		set{m_Data[Constants.SAVE_MANAGER_TUTORIAL_COMPLETED_LOCATION] = (byte)(value == false ? 0 : 1);}
	}

	public ushort CurrentWorld
	{
		get{return TwoBytesToUShort(m_Data[13],m_Data[14]);}
		set{byte[] NewBytes = UShortToTwoBytes(value); m_Data[13] = NewBytes[0];m_Data[14] = NewBytes[1];}
	}

	public ushort GetLevelProgress(int LevelNumber)
	{
		// Each level takes two bytes: level 3 uses the starting point plus 6 and plus 7.
		int DataPosition = Constants.SAVE_MANAGER_LEVEL_STARTING_POINT + (LevelNumber * 2);

		ushort LevelProgress = 0;
		
		// A slot past the end of m_Data reads as 0 progress.
		if(m_Data.Length > DataPosition + 1)
		{
			LevelProgress = TwoBytesToUShort(m_Data[DataPosition],m_Data[DataPosition + 1]);
		}

		return LevelProgress;
	}

	public void SetLevelProgress(int LevelNumber, ushort LevelProgress)
	{
		// There is no length check here, so the slot must lie inside m_Data.
		int DataPosition = Constants.SAVE_MANAGER_LEVEL_STARTING_POINT + (LevelNumber * 2);
	
		byte[] NewBytes = UShortToTwoBytes(LevelProgress); 
		m_Data[DataPosition] = NewBytes[0];
		m_Data[DataPosition + 1] = NewBytes[1];
	}

	public byte[] UShortToTwoBytes(ushort UShortToConvert)
	{
		byte[] NewBytes = new byte[2];
		NewBytes[0] = (byte)((UShortToConvert & Constants.SAVE_MANAGER_USHORT_FIRST_BYTE) >> 8);
		NewBytes[1] = (byte)(UShortToConvert & Constants.SAVE_MANAGER_USHORT_SECOND_BYTE);
		return NewBytes;
	}

	public ushort TwoBytesToUShort(byte ByteOne, byte ByteTwo)
	{
		// High byte first: bytes 1 and 44 give (1<<8)|44 = 300.
		return (ushort)((ByteOne<<8)|ByteTwo);
	}

	public byte[] UIntToFourBytes(uint UIntToConvert)
	{
		byte[] NewBytes = new byte[4];
		NewBytes[0] = (byte)((UIntToConvert & Constants.SAVE_MANAGER_UINT_FIRST_BYTE) >> 24);
		NewBytes[1] = (byte)((UIntToConvert & Constants.SAVE_MANAGER_UINT_SECOND_BYTE) >> 16);
		NewBytes[2] = (byte)((UIntToConvert & Constants.SAVE_MANAGER_UINT_THIRD_BYTE) >> 8);
		NewBytes[3] = (byte)(UIntToConvert & Constants.SAVE_MANAGER_UINT_FOURTH_BYTE);
		return NewBytes;
	}

	public uint FourBytesToUInt(byte ByteOne, byte ByteTwo, byte ByteThree, byte ByteFour)
	{
		return (uint)((ByteOne<<24)|(ByteTwo<<16)|(ByteThree<<8)|ByteFour);
	}
}
