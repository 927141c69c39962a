/*
 * Keeps pain measurements as parallel lists, saved in PlayerPrefs under a name plus an index, with
 * the key "Measurements" as the count. Start reloads every list from those keys. StorePainValue
 * writes the date, time and value at the current count and then raises the count. StorePainArea
 * writes the area text and a PNG at the index still held in AmountOfMeasurements, so it must
 * follow StorePainValue for both to share one index.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
public class PainManager : MonoBehaviour
{
    /// <summary>
    /// Entry i in each list comes from the PlayerPrefs keys that end in i.
    /// </summary>
    public List<float> painValues = new List<float>();
    public List<string> painMeasurementDates = new List<string>();
    public List<string> painMeasurementTimes = new List<string>();
    public List<string> painArea = new List<string>();
    public List<Sprite> painImages = new List<Sprite>();
    public List<Texture2D> painLocation = new List<Texture2D>();
    /// <summary>
    /// Six sprites, chosen by AddPainImage according to the band the pain value falls in.
    /// </summary>
    [SerializeField] private Sprite[] painImagePresets = new Sprite[6];

    /// <summary>
    /// Between StorePainValue and StorePainArea this still holds the index of the measurement being
    /// written, one less than the saved count.
    /// </summary>
    public int AmountOfMeasurements { get; set; }
    public bool firstTime = false;

    private void Start()
    {      
        // GetInt returns 0 when the key is missing, so a first run, or a count reset by
        // DeleteAllData, loads nothing.
        AmountOfMeasurements = PlayerPrefs.GetInt("Measurements");
        if (AmountOfMeasurements == 0) return;

        string[] painMeasurementsDate = GetAllStrings("Date");
        foreach (string element in painMeasurementsDate)
            painMeasurementDates.Add(element);

        string[] painMeasurementsTime = GetAllStrings("Time");
        foreach (string element in painMeasurementsTime)
            painMeasurementTimes.Add(element);

        string[] painAreas = GetAllStrings("Area");
        foreach (string element in painAreas)
            painArea.Add(element);

        // Each stored area image is a file path; an entry without its file keeps a blank texture,
        // so the lists stay aligned and the pain values below still load.
        string[] painLocations = GetAllStrings("AreaImage");
        foreach (string element in painLocations)
        {
            print(element);
            var bytes = File.Exists(element) ? File.ReadAllBytes(element) : null;
            // LoadImage resizes the texture to the decoded image, so these dimensions only apply
            // to the blank texture.
            Texture2D tex = new Texture2D(480, 360, TextureFormat.ARGB32, false);
            if (bytes != null) tex.LoadImage(bytes);
            painLocation.Add(tex);
        }


        // Pain values load last, and each one adds its sprite, so painImages follows the order of
        // painValues.
        float[] painValue = GetAllFloats("Pain");
        foreach (float element in painValue)
        {
            painValues.Add(element);
            AddPainImage(element);
        }
    }


    /// <summary>
    /// Appends one measurement at an index equal to the current count, for example keys "Date3",
    /// "Time3" and "Pain3" when the count is 3, then saves the count as 4.
    /// </summary>
    public void StorePainValue(float value)
    {
        if (!PlayerPrefs.HasKey("Measurements"))
        {
            // Seeds the count at 0 so the very first record gets index 0.
            PlayerPrefs.SetInt("Measurements", 0);
        }
        // The field keeps this old count after the increment below, and StorePainArea relies on
        // that to write to the same index.
        AmountOfMeasurements = PlayerPrefs.GetInt("Measurements");
        var date = System.DateTime.Now;

        // ToShortDateString follows the current culture's short date format.
        string dateString = date.Date.ToShortDateString();
        string dateFormat = "Date:\n" + dateString;
        painMeasurementDates.Add(dateFormat);
        print(painMeasurementDates.Count);
        PlayerPrefs.SetString("Date" + AmountOfMeasurements, dateFormat);
        string timeString = date.TimeOfDay.ToString();
        // TimeOfDay prints as hh:mm:ss followed by fractions, so the first five characters are
        // hours and minutes, for example "09:05".
        string timeFormat = "Time:\n" + timeString.Substring(0, 5);
        painMeasurementTimes.Add(timeFormat);
        PlayerPrefs.SetString("Time" + AmountOfMeasurements, timeFormat);
        painValues.Add(value);
        PlayerPrefs.SetFloat("Pain" + AmountOfMeasurements, value);

        AddPainImage(value);

        // Only the saved count goes up; the field stays at the old index.
        PlayerPrefs.SetInt("Measurements", AmountOfMeasurements + 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Bands are: below 1, below 3, below 5, below 7, below 9, and 9 to 10 inclusive. For example,
    /// 4.2 gives preset 2. A value above 10 adds no sprite.
    /// </summary>
    private void AddPainImage(float painValue)
    {
        if (painValue < 1) painImages.Add(painImagePresets[0]);
        else if (painValue < 3) painImages.Add(painImagePresets[1]);
        else if (painValue < 5) painImages.Add(painImagePresets[2]);
        else if (painValue < 7) painImages.Add(painImagePresets[3]);
        else if (painValue < 9) painImages.Add(painImagePresets[4]);
        else if (painValue <= 10) painImages.Add(painImagePresets[5]);
    }

    /// <summary>
    /// Uses the index left in AmountOfMeasurements, pairing the area with the record from the last
    /// StorePainValue call. The texture is saved as persistentDataPath/painImages/bodyPainN.png,
    /// and that full path is stored under "AreaImageN".
    /// </summary>
    public void StorePainArea(string area, Texture2D texture)
    {
        painArea.Add(area);
        PlayerPrefs.SetString("Area" + AmountOfMeasurements, area);

        painLocation.Add(texture);

        string path = Application.persistentDataPath;
        path += "/painImages";
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        string fileName = "/bodyPain" + AmountOfMeasurements.ToString() + ".png";
        byte[] bytes;
        bytes = texture.EncodeToPNG();
        File.WriteAllBytes(path + fileName, bytes);
        PlayerPrefs.SetString("AreaImage" + AmountOfMeasurements, path + fileName);
        // The field moves to the new count only after the area is saved, so a second call without
        // another StorePainValue writes to the next index.
        AmountOfMeasurements = PlayerPrefs.GetInt("Measurements");
        PlayerPrefs.Save();
    }

    public void DeleteAllData()
    {
        // Only the count is reset. Indexed keys and PNG files stay in place until new measurements
        // overwrite them, starting again at index 0.
        PlayerPrefs.SetInt("Measurements", 0);
    }

    /// <summary>
    /// Reads keyName0 through keyName(count-1); a missing key reads as an empty string. For
    /// example, a count of 3 with "Date" reads Date0, Date1 and Date2.
    /// </summary>
    public string[] GetAllStrings(string keyName)
    {
        int matrixSize = PlayerPrefs.GetInt("Measurements");

        string[] getStringsFromPrefs = new string[matrixSize];

        for (int i = 0; i < matrixSize; i++)
        {
            getStringsFromPrefs[i] = PlayerPrefs.GetString(keyName + i);
        }

        return getStringsFromPrefs;
    }

    /// <summary>
    /// Works like GetAllStrings but for floats, and a missing key reads as 0.
    /// </summary>
    public float[] GetAllFloats(string keyName)
    {
        int matrixSize = PlayerPrefs.GetInt("Measurements");

        float[] getFloatsFromPrefs = new float[matrixSize];

        for (int i = 0; i < matrixSize; i++)
        {
            getFloatsFromPrefs[i] = PlayerPrefs.GetFloat(keyName + i);
        }

        return getFloatsFromPrefs;
    }


}
