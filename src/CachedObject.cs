/*
 * Holds a GameObject with timeout values and a disable callback. Nothing in this class reads the
 * timeouts.
 */
using System;
using UnityEngine;

public class CachedObject
{
    public CachedObject()
    {
    }

    public GameObject GameObject { get; set; }

    public bool IsActive
    {
        get
        {
            // A missing object reports inactive instead of throwing.
            if (GameObject == null)
                return false;
            return GameObject.activeSelf;
        }
    }

    public bool IsDisableTimeouted { get; set; }

    public float DisableTimeout { get; set; }
    public float StartTimeout { get; set; }
    public float Timeout { get; set; }
    public Action OnDisable { get; set; }
}
