/*
 * Base for master-data tables. A subclass supplies GetData to find a record. Bind or Load fills
 * the shared list from JSON text or from a UTF-8 file through CustomJsonMapper.
 */
using System;
using System.IO;
using System.Text;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ここのクラスでLitJsonをDLLの依存をなくし,直でバインドしている
/// </summary>
/// <typeparam name="T">マスターデータの型</typeparam>
public abstract class EntityMaster<T>
{
   
    public abstract T GetData(int id);

    protected EntityMaster()
    {
    }

    /// <summary>
    /// Starts empty, so lookups before a load find nothing. A failed read or parse only logs the
    /// message and keeps the previous list.
    /// </summary>
    protected List<T> data = new List<T>();

    /// <summary>
    /// Returns the list object itself, so changes made through it affect later lookups.
    /// </summary>
    public List<T> Data
    {
        get { return data; }
    }

    //外部からのjsonデータを使って設定する場合
    public void Bind(string json)
    {
        try
        {
            data = CustomJsonMapper.ToObject<List<T>>(json);
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }

    public void Load(string dataPath)
    {
        try
        {
            using (StreamReader stremReader = new StreamReader(File.OpenRead(dataPath), Encoding.UTF8))
            {
                string json = stremReader.ReadToEnd();
                data = CustomJsonMapper.ToObject<List<T>>(json);
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
    }
}
