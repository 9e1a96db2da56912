/*
 * Keeps the static GameData in step with a binary save file in the persistent data folder. Awake
 * loads the file once, or creates starting data and a random reference code when no file exists,
 * then writes the result straight back so a file exists afterwards. Pausing and quitting write the
 * file; regaining focus reloads it over the in-memory fields. Reading goes through a binder that
 * accepts only the save data types.
 */
using UnityEngine;
using System.IO;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class GameDataManagerScript : MonoBehaviour {

    /// <summary>
    /// Digits appear twice, so each draw picks a given digit 2 times in 45 and a given letter 1
    /// time in 45.
    /// </summary>
    private string randomChars = "1234567890ABCDEFGHIJKLMNOPQRSTUVXYZ1234567890";

    private void Awake() {
        if (GameData.isGameDataLoadedFromFile) {
            //Awake will never get called multiple times.
            //This condition is very unlikely to get triggered...
            //so let's leave it here.
            return;
        }
        Debug.Log("I m Awake!");
        LoadGameDataFromFile();
        // Saving right after loading writes the file on first run, so later loads find it.
        SaveGameDataToFile();
        GameData.isGameDataLoadedFromFile = true;
    }
    
    private void OnApplicationFocus(bool hasFocus) {
        if (hasFocus) {
            //Device is back from screen lock or background
            LoadGameDataFromFile();
            GameData.isGameDataLoadedFromFile = true;
        }
    }

    void OnApplicationPause(bool isPaused) {
        if (isPaused) {
            //Phone is screen locked or another app is on top of this one.
            GameData.isGameDataLoadedFromFile = false;
            SaveGameDataToFile();
        }
    }
    void OnApplicationQuit() {
        GameData.isGameDataLoadedFromFile = false;
        SaveGameDataToFile();
    }

    public void LoadGameDataFromFile() {
        if (File.Exists(Path.Combine(Application.persistentDataPath, "IxroliaData.dat"))) {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new LocalDataBinder();
            FileStream file = File.Open(Path.Combine(Application.persistentDataPath, "IxroliaData.dat"), FileMode.Open);
            LocalData localGameData = (LocalData) bf.Deserialize(file);
            GameData.SetGameData(localGameData);
            file.Close();
        } else {
            // Random.Range with int bounds excludes the maximum, so each index is 0 to 44; the
            // result is "#" plus six characters, for example "#4K09BZ".
            GameData.soulReferenceNo = "#" + randomChars[UnityEngine.Random.Range(0, randomChars.Length)]
                                           + randomChars[UnityEngine.Random.Range(0, randomChars.Length)]
                                           + randomChars[UnityEngine.Random.Range(0, randomChars.Length)]
                                           + randomChars[UnityEngine.Random.Range(0, randomChars.Length)]
                                           + randomChars[UnityEngine.Random.Range(0, randomChars.Length)]
                                           + randomChars[UnityEngine.Random.Range(0, randomChars.Length)];
            // ResetData does not touch soulReferenceNo, so the code just generated survives.
            InitGameData();
        }
    }

    private void InitGameData() {
        GameData.ResetData();
    }

    public void SaveGameDataToFirebase() {
        string id = string.Empty;

        if (FB.IsLoggedIn && !string.IsNullOrEmpty(GameData.fbID)) {
            foreach (int[] ar in GameData.chapterStars) {
                foreach (int x in ar) {
                    id += x.ToString();
                }
            }
        }
    }

    public void SaveGameDataToFile() {
        BinaryFormatter bf = new BinaryFormatter();
        // FileMode.Create truncates an existing file or makes a new one, so each save replaces the
        // whole file.
        FileStream file = File.Open(Path.Combine(Application.persistentDataPath, "IxroliaData.dat"), FileMode.Create); // If not created
        bf.Serialize(file, GameData.GetGameData()); //default false
        file.Close();
    }

    public void ResetDataInFile() {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Open(Path.Combine(Application.persistentDataPath, "IxroliaData.dat"), FileMode.Create); // If not created
        // GetGameData(true) resets the statics before they are written; the scene reload below
        // then starts from that reset state.
        bf.Serialize(file, GameData.GetGameData(true));
		file.Close();
        Debug.Log("DESTROYING DATA FILE WITH A PLASMA GUN!");
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    // Only the types of the save data may be read back from the file.
    private sealed class LocalDataBinder : SerializationBinder {
        /// <summary>
        /// Matches on the full type name alone and ignores assemblyName; any other name throws, so
        /// Deserialize stops instead of building that type.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName) {
            if (typeName == typeof(LocalData).FullName) return typeof(LocalData);
            if (typeName == typeof(bool[]).FullName) return typeof(bool[]);
            if (typeName == typeof(int[]).FullName) return typeof(int[]);
            if (typeName == typeof(int[][]).FullName) return typeof(int[][]);
            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
    }

}
