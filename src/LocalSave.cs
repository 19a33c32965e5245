/*
 * Plain holder of two lock flags and a time string, with no table mapping.
 */
using UnityEngine;

public class LocalSave
{
    public bool musicLock { get; set; }

    public bool soundLock { get; set; }

    public string lastGetTime { get; set; }
}
