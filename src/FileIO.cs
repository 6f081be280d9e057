using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Sequential reader of one table in res/data: plain text, one record a line, fields separated by
/// tabs, the first line holding the row count. Every Get reads the next field in order, across
/// line ends; reading past the end throws, as the loaders expect of a short file.
/// </summary>
public class FileIO
{
    private string strPath;
    private List<string> fields;
    private int iPos;

    public FileIO(string fileName, bool isTable)
    {
        strPath = Path.Combine(AppContext.BaseDirectory, "res", "data", fileName);
    }

    public bool CheckFile()
    {
        if (!File.Exists(strPath))
        {
            Debuger.Log("FileIO: no file " + strPath);
            return false;
        }
        fields = new List<string>();
        foreach (string line in File.ReadAllLines(strPath))
        {
            fields.AddRange(line.TrimEnd('\r').Split('\t'));
        }
        iPos = 0;
        return true;
    }

    private string Next()
    {
        if (iPos >= fields.Count)
        {
            throw new EndOfStreamException(strPath);
        }
        return fields[iPos++];
    }

    public short GetShort() { return short.Parse(Next()); }

    public int GetInt() { return int.Parse(Next()); }

    public byte GetByte() { return byte.Parse(Next()); }

    public float GetFloat() { return float.Parse(Next(), System.Globalization.CultureInfo.InvariantCulture); }

    public string GetString() { return Next(); }

    public void Close()
    {
        fields = null;
    }
}
