/*
 * Attaches a value of any type to a GameObject through a per-type DataAccess component that Set or
 * Get adds on first use. On a fresh object, Get therefore adds the component and returns the
 * type's default value. Concrete subclasses cover common types, and JsonAccess holds fsData that
 * Merge combines with new JSON.
 */
using UnityEngine;
using FullSerializer;

namespace Norvotor {
  // Attach can store any data to a Game Object
  // Specific access to storing example:
  // DataAccess<string>.Set(gameObject, "Hello World")
  // var message = DataAccess<string>.Get(gameObject)
  public class DataAccess<T> : MonoBehaviour {
    public T data;
    
    /// <summary>
    /// Returns the data passed in, so the call can be used inside an expression.
    /// </summary>
    public static T Set(GameObject go, T data) {
      var access = go.GetComponent<DataAccess<T>>();
      if (access == null) access = go.AddComponent<DataAccess<T>>();
      access.data = data;
      return data;
    }
    
    public static T Get(GameObject go) {
      var access = go.GetComponent<DataAccess<T>>();
      if (access == null) access = go.AddComponent<DataAccess<T>>();
      return access.data;
    }
  }
  
  public class StringAccess : DataAccess<string> {}
  public class IntAccess : DataAccess<int> {}
  public class FloatAccess : DataAccess<float> {}
  public class Vector2Access : DataAccess<Vector2> {}
  public class Vector3Access : DataAccess<Vector3> {}
  public class Vector4Access : DataAccess<Vector4> {}
  public class GameObjectAccess : DataAccess<GameObject> {}
  public class GameObjectsAccess : DataAccess<GameObject[]> {}
  
  public class JsonAccess : DataAccess<fsData> {
    void Awake() {
      // Starts the stored JSON as fsData.Null rather than null.
      if (data == null) {
        data = fsData.Null;
      }
    }
    
    public static fsData Merge(GameObject go, fsData fromData) {
      var access = go.GetComponent<JsonAccess>();
      if (access == null) access = go.AddComponent<JsonAccess>();
      // A null on either side is treated as fsData.Null before merging, and the merged result
      // replaces the stored value.
      access.data = JsonHelpers.Merge( access.data ?? fsData.Null, fromData ?? fsData.Null );
      return access.data;
    }
  }
}
