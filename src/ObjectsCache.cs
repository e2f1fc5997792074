/*
 * Pools inactive GameObjects by name so they can be reused instead of being created and destroyed.
 * Objects are cloned from a template or created empty, parked inactive under the cache, and listed
 * as name and entry pairs. GetGameObject tops up the pool, then activates and detaches the first
 * idle match. DisableObject returns an object either at once or after a delay counted down in
 * FixedUpdate. A shared instance is reached through SharedObjectsCache, which is created on
 * demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ObjectsCache: MonoBehaviour 
{
    #region Private vars
    static private ObjectsCache _sharedObjectsCache;

    #endregion

    #region Public vars
    public PrecachedObjects[] Precached;
    /// <summary>
    /// A list rather than a dictionary, so one name holds many entries, and every lookup scans it
    /// in order.
    /// </summary>
    public List<KeyValuePair<string, CachedObject>> Objects = new List<KeyValuePair<string, CachedObject>>();
    #endregion

    #region API
    [Serializable]
    public class PrecachedObjects
    {
        [SerializeField]
        public GameObject Object;
        [SerializeField]
        public int Count;
    }
    #endregion

    #region Properties
    static public ObjectsCache SharedObjectsCache
    {
        get
        {
            // When no cache exists yet, a host object named after the type is created. Any
            // ObjectsCache that later runs Awake takes over the shared reference.
            if (_sharedObjectsCache == null)
            {
                var newgo = new GameObject();
				newgo.name = typeof (ObjectsCache).Name;
				_sharedObjectsCache = newgo.AddComponent<ObjectsCache>();
            }
            return _sharedObjectsCache;
        }
    }
    #endregion

    #region Unity events
    void Awake()
    {
        _sharedObjectsCache = this;
    }

    void Start()
    {
        if (Precached == null)
        {
            return;
        }

        // Each precached entry uses its template's own name as its pool key.
        foreach (var item in Precached)
        {
            InitObjects(item.Object, item.Object.name, item.Count);
        }
    }
    #endregion

    #region Initialization
    public GameObject[] InitObjects(GameObject obj, String objectName, Int32 count)
    {
        var objects = new GameObject[count];
        for (int i = 0; i < count; ++i)
        {
            var gobject = Instantiate(obj);

            // A null clone is skipped, which leaves that array slot null and gives the pool one
            // fewer object.
            if (gobject == null)
            {
                continue;
            }

            gobject.SetActive(false);
            gobject.name = objectName;
            // Parenting under the cache groups idle objects, and checkout undoes it.
            gobject.transform.parent = transform;

            Objects.Add(new KeyValuePair<string, CachedObject>(objectName, new CachedObject
            {
                GameObject = gobject,
                IsDisableTimeouted = false
            }
            ));
            objects[i] = gobject;
        }
        return objects;
    }

    public GameObject[] InitObjects(String objectName, Int32 count)
    {
        var objects = new GameObject[count];
        for (int i = 0; i < count; ++i)
        {
            var gobject = new GameObject(objectName);
            
            gobject.SetActive(false);
            gobject.transform.parent = transform;
            
            Objects.Add(new KeyValuePair<string, CachedObject>(objectName, new CachedObject
            {
                GameObject = gobject,
                IsDisableTimeouted = false
            }
            ));
            objects[i] = gobject;
        }
        return objects;
    }

    public void CheckObjects(GameObject obj, String objectName, Int32 count)
    {
        // Only idle (inactive) entries count, so objects handed out earlier don't satisfy the
        // request.
        var objectsCount =
            Objects.Count(item =>
                          item.Value != null && 
                          item.Key == objectName && 
                          item.Value.GameObject != null && 
                          !item.Value.GameObject.activeSelf
                );

        // Only the shortfall is created: asking for 3 with 1 idle adds 2.
        if (count - objectsCount > 0)
        {
            InitObjects(obj, objectName, count - objectsCount);
        }
    }

    public void CheckObjects(String objectName, Int32 count)
    {
        var objectsCount = 
            Objects.Count(item => 
                          item.Value != null && 
                          item.Key == objectName && 
                          item.Value.GameObject != null && 
                          !item.Value.GameObject.activeSelf
                );
            
        if (count - objectsCount > 0)
        {
            InitObjects(objectName, count - objectsCount);
        }
    }
    #endregion

    #region API
    public GameObject GetGameObject(String objectName)
    {
        // Ensures at least one idle object with this name exists before the search, creating an
        // empty one if needed.
        CheckObjects(objectName, 1);
        foreach (var item in 
            Objects.Where(item => 
                          item.Key == objectName && 
                item.Value != null && 
                item.Value.GameObject != null && 
                !item.Value.GameObject.activeSelf
                )
                )
        {
            // Clears any timed disable still pending on the entry from its last use.
            item.Value.IsDisableTimeouted = false;

            item.Value.GameObject.transform.parent = null;
            item.Value.GameObject.SetActive(true);
            return item.Value.GameObject;
        }
        return null;
    }

    public GameObject GetGameObject(GameObject obj, String objectName)
    {
        CheckObjects(obj, objectName, 1);
        foreach (var item in
            Objects.Where(item =>
                          item.Key == objectName &&
                item.Value != null &&
                item.Value.GameObject != null &&
                !item.Value.GameObject.activeSelf
                )
                )
        {
            item.Value.IsDisableTimeouted = false;

            item.Value.GameObject.transform.parent = null;
            item.Value.GameObject.SetActive(true);
            return item.Value.GameObject;
        }
        return null;
    }

    public GameObject GetGameObject(GameObject obj, Vector3 position)
    {
        // Here the template's name is the pool key.
        var go = GetGameObject(obj, obj.name);
        go.transform.position = position;
        return go;
    }

    public GameObject GetGameObject(GameObject obj, Vector3 position, String objectName)
    {
        var go = GetGameObject(obj, objectName);
        go.transform.position = position;
        return go;
    }

    public void DisableObject(GameObject obj)
    {
        obj.transform.parent = transform;
        obj.SetActive(false);
    }

    public void DisableObject(GameObject obj, float time, Action callback = null)
    {
        // Finds the pool entry for this object. An object that didn't come from the pool has no
        // entry and is disabled at once.
        var timeouted = Objects.FirstOrDefault(ob => ob.Value.GameObject == obj).Value;
        if (timeouted == null)
        {
            obj.transform.parent = transform;
            obj.SetActive(false);
            return;
        }

        // Pooled objects are only marked here, and FixedUpdate disables them when the delay runs
        // out.
        timeouted.IsDisableTimeouted = true;
        timeouted.DisableTimeout = time;
        timeouted.OnDisable = callback;
    }
    
    #endregion

    #region FixedUpdate
    void FixedUpdate()
    {
        for (int i = 0; i < Objects.Count; ++i)
        {
            var item = Objects.ElementAt(i);

            if (item.Value.IsActive && item.Value.IsDisableTimeouted)
            {
                // Counts down in fixed steps. A 0.5 s delay at 0.02 s per step ends after about 26
                // steps, once the value drops below zero.
                item.Value.DisableTimeout -= Time.fixedDeltaTime;
                if (item.Value.DisableTimeout < 0)
                {
                    // The callback runs before the object is disabled and reparented.
                    if (item.Value.OnDisable != null)
                    {
                        item.Value.OnDisable();
                    }
                    DisableObject(item.Value.GameObject);
                }
            }
        }
    }

    #endregion    
}
