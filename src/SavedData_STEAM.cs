/*
 * Persists the save system's list of SaveInfo entries to one file under the application's
 * persistent data path. Saving serializes the list to XML text, flips every character with a
 * bitwise complement, and writes that string with BinaryFormatter; loading runs the same steps in
 * reverse. A missing or unreadable file is replaced by ClearSaveState, and IsFullyLoaded stays
 * false until either branch finishes, after which the optional callback runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.Analytics;

[Serializable]
public class SavedData_STEAM : SaveSystem.SaveData
{
    /// <summary>
    /// The leading slash matters because the name is concatenated straight onto persistentDataPath
    /// with no separator.
    /// </summary>
    const string m_ksFileName = @"/SaveFile.sav";

    /// <summary>
    /// The save file only holds a single string, so any type record in it is refused.
    /// </summary>
    private sealed class NoTypesBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // The exception is caught in LoadFromFile, which then falls back to a cleared save
            // state.
            throw new SerializationException("SAVESYSTEM: Unexpected type in save file: " + typeName);
        }
    }

    public override void LoadFromFile(Action onLoaded = null)
    {
        IsFullyLoaded = false;

        if (!File.Exists(Application.persistentDataPath + m_ksFileName))
        {
            Debug.Log("SAVESYSTEM: Save file not found, creating new one.");
            ClearSaveState();
        }
        else
        {
            FileStream fs = File.Open(Application.persistentDataPath + m_ksFileName, FileMode.Open);

            // The extra types must match the ones used in SaveToFile, or derived SaveInfo entries
            // written there can't be read back.
            XmlSerializer deserializer = new XmlSerializer(typeof(List<SaveSystem.SaveInfo>), SaveSystem.SaveData.SaveInfoTypes);

            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new NoTypesBinder();

            string strScrambled = string.Empty;

            try
            {
                strScrambled = (string)formatter.Deserialize(fs);
                strScrambled = ReverseCustomTransformation(strScrambled);

                using (var reader = new StringReader(strScrambled))
                {
                    InfoList = (List<SaveSystem.SaveInfo>)deserializer.Deserialize(reader);
                }
            }
            catch
            {
                Debug.LogWarning("SAVESYSTEM: Failed to deserialize " + fs.Name + "! New clean data has been created.");
                fs.Close();
                ClearSaveState();
            }
            fs.Close();

            Debug.Log("SAVESYSTEM: Save file loaded.");
        }


        IsFullyLoaded = true;

        if (onLoaded != null)
            onLoaded();
    }

    public override void SaveToFile(Action onSaved = null)
    {
        FileStream fs = File.Create(Application.persistentDataPath + m_ksFileName);
        XmlSerializer serializer = new XmlSerializer(typeof(List<SaveSystem.SaveInfo>), SaveSystem.SaveData.SaveInfoTypes);
        BinaryFormatter formatter = new BinaryFormatter();
        string strScrambled = string.Empty;

        using (StringWriter writer = new StringWriter())
        {
            serializer.Serialize(writer, InfoList);
            strScrambled = writer.ToString();
        }
        
        strScrambled = ApplyCustomTransformation(strScrambled);

        formatter.Serialize(fs, strScrambled);

        fs.Close();

        Debug.Log("SAVESYSTEM: File saved: " + Application.persistentDataPath + m_ksFileName);

        if (onSaved != null)
            onSaved();
    }

    public string ApplyCustomTransformation(string strInput)
    {
        char[] array = strInput.ToCharArray();
        byte[] bytes = Encoding.ASCII.GetBytes(array);


        for (int i = 0; i < bytes.Length; ++i)
        {
            // Complementing a char flips all 16 bits, so '<' (0x003C) becomes 0xFFC3, and applying
            // it again gives 0x003C back; the loop bound comes from the ASCII byte count, which
            // for ASCII text equals the character count.
            array[i] = (char)~(array[i]);
        }

        return new string(array);
    }

    public string ReverseCustomTransformation(string strInput)
    {
        // Because complementing twice restores every char, the same routine undoes the
        // transformation.
        return ApplyCustomTransformation(strInput);
    }

}
