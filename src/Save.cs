/*
 * Serializable save data: a list of entries, each a name with position and rotation arrays.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Save {

    [SerializeField]
    public List<Info> savedObjects = new List<Info>();
}

[System.Serializable]
public class Info {
    public string name;
    public float[] pos;
    public float[] rot;
}
