/*
 * Loads grid maps from map.json in streaming assets and serves them by index, by name, or as the
 * currently selected map. Init must run before any lookup. It reads each entry of the file's
 * "layers" array, taking its height, width, name and flat data array. Map keeps the cells as a
 * row-major height by width grid.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Serialization;
using System.IO;

public class MapManager
{

    public static MapManager Instance {
        get { return _instance; }
    }

    static readonly MapManager _instance = new MapManager();


    public MapManager() {
       
    }

    List<Map> maps;
    int index;
    string filePath = Path.Combine(Application.streamingAssetsPath, "map.json");

    public bool Init()
    {
        maps = new List<Map>();
        ReadMapFromFile();
        return true;
    }

    public Map GetMap()
    {
        // Uses the index chosen by SetShowMap, which starts at 0 and is not range-checked here.
        return maps[index];
    }

    public Map GetMap(int index) {
        if (index < maps.Count) {
            return maps[index];
        } 

        // An index past the end gives null; a negative index still throws from the list.
        return null;
    }



    public Map GetMap(string name) {
        for (int i = 0; i < maps.Count; i++) {
            // The first map with that exact name wins; null when none matches.
            if (maps[i].mapName==name) {
                return maps[i];
            }
        }
        
        return null;
    }

    public List<string> GetAllMapName() {
        List<string> mapNames = new List<string>();
        for (int i = 0; i < maps.Count; i++) {
            mapNames.Add(maps[i].mapName);
        }

        return mapNames;
    }

    public void SetShowMap(int i)
    {
        index = i;
    }

    private void ReadMapFromFile() {
        string mapStr = File.ReadAllText(filePath);

        var objs = JsonReader.Deserialize<Dictionary<string, object>>(mapStr);
        object[] mapLayers = objs["layers"] as object[];
        foreach (var item in mapLayers) {

            var detail = item as Dictionary<string, object>;
            var array = detail["data"] as object[];
            int[] data = new int[array.Length];
            for (int i = 0; i < array.Length; i++) {
                data[i] = (int)array[i];
            }
            var map = new Map((int)detail["height"], (int)detail["width"], data, detail["name"] as string);
            maps.Add(map);
        }
    }
}

public class Map {
    public int[,] mapArray;

    public string mapName;
    public int mapHeight;
    public int mapWidth;

    public Map(int height, int width, int[,] mapData, string name) {
        mapArray = new int[height, width];
        // The source cells are copied in row-major order into a new height by width grid; mapData
        // may not hold more than height × width cells.
        Array.Copy(mapData, mapArray, mapData.Length);
        this.mapName = name;
        this.mapHeight = height;
        this.mapWidth = width;
    }

    public Map(int height, int width, int[] mapData, string name) {
        mapArray = new int[height, width];
        // Row-major fill: with width 3, cell (1, 2) takes mapData[1 * 3 + 2] = mapData[5]. mapData
        // needs at least height × width items.
        for (int i = 0; i < height; i++) {
            for (int j = 0; j < width; j++) {
                mapArray[i, j] = mapData[i * width + j];
            }
        }
        this.mapName = name;
        this.mapHeight = height;
        this.mapWidth = width;
    }
}
