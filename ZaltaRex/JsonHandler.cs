using Newtonsoft.Json;
using System.IO;
using System.Windows;
using KIxmerixBusinessCommunicationLayer.Infrastructrure;
using ZaltaRex.Classes;
using static KIxmerixBusinessCommunicationLayer.Infrastructrure.ConfigurationParameter;

namespace ZaltaRex;

public class JsonHandler
{
    public static void SaveDeviceParameters(string filePath, ConfigurationParameter parameters)
    {
        // Serializuje parametry do JSON formátu
        string json = JsonConvert.SerializeObject(parameters, Formatting.Indented);
        // Overwrites any existing file; the target directory must already exist.
        File.WriteAllText(filePath, json); // Uloží JSON do souboru
    }

    /// <summary>
    /// A missing file or a null result gives defaults built from DefaultValues(); read errors and
    /// malformed JSON reach the caller.
    /// </summary>
    public static ConfigurationParameter LoadDeviceParameters(string filePath)
    {
        // Kontroluje, zda soubor existuje
        if (File.Exists(filePath))
        {
            string json = File.ReadAllText(filePath); // Načítá JSON ze souboru
            var loadedParameters = JsonConvert.DeserializeObject<ConfigurationParameter>(json); // Deserializuje JSON do parametrů
            // DeserializeObject yields null for empty text or a literal null, so those cases fall
            // through to the defaults.
            if (loadedParameters is not null)
            {
                return loadedParameters; // Vrací načtené parametry
            }
        }
        // Pokud soubor neexistuje nebo JSON je prázdný, vrací defaultní parametry
        return new ConfigurationParameter(DefaultValues());
    }
    public static void SaveSerialParams(string filePath, SerialParameters parameters)
    {
        // Serializuje parametry do JSON formátu
        string json = JsonConvert.SerializeObject(parameters, Formatting.Indented);
        File.WriteAllText(filePath, json); // Uloží JSON do souboru
    }
    public static SerialParameters LoadSerialParameters(string filePath)
    {
        // Kontroluje, zda soubor existuje
        if (File.Exists(filePath))
        {
            string json = File.ReadAllText(filePath); // Načítá JSON ze souboru
            var loadedParameters = JsonConvert.DeserializeObject<SerialParameters>(json); // Deserializuje JSON do parametrů
            // Empty or null content falls back to a fresh SerialParameters, the same as a missing
            // file.
            return loadedParameters ?? new SerialParameters(); // Vrací načtené parametry
        }
        // Pokud soubor neexistuje, vrací defaultní parametry
        return new SerialParameters();
    }
}
