 /*
  * Static helpers that create GameObjects from nothing, a name or a template, parent and name them
  * in call chains, reset their local transform, and read or write a drawing depth. Depth comes
  * from a UIWidget component when one is present. Without one, GetDepth derives it from local z
  * and SetDepth changes nothing.
  */
 using UnityEngine;

 namespace Norvotor {
     public static class Go {
         public static GameObject Create() {
             return new GameObject();
         }

         public static GameObject Create(string name) {
             return new GameObject(name);
         }

         public static GameObject Create(GameObject template) {
             return Object.Instantiate(template);
         }

         public static GameObject Create(GameObject template, Vector3 position, Quaternion rotation) {
             return Object.Instantiate(template, position, rotation) as GameObject;
         }

         public static GameObject Create(Component template) {
             var ret = Object.Instantiate(template);
             // Unity's bool conversion of the clone is false when Instantiate gives nothing, and
             // then an empty new GameObject is returned instead of null.
             return (ret) ? ret.gameObject : new GameObject();
         }

         public static GameObject Create(Component template, Vector3 position, Quaternion rotation) {
             var ret = Object.Instantiate(template, position, rotation) as Component;
             return (ret) ? ret.gameObject : new GameObject();
         }

         public static void Destroy(Object o) {
             Object.Destroy(o);
         }

         /// <summary>
         /// Returns the child so calls chain; the false flag keeps the child's local position,
         /// rotation and scale as they were.
         /// </summary>
         public static GameObject AddTo(this GameObject child, GameObject parent) {
             if (parent != null)
                 child.transform.SetParent(parent.transform, false);
             return child;
         }

         public static GameObject AddTo(this GameObject child, GameObject parent,bool worldPositionStays) {
             if (parent != null)
             {
                 child.transform.SetParent(parent.transform, worldPositionStays);
             }
             return child;
         }

         public static GameObject UseName(this GameObject go, string name) {
             go.name = name;
             return go;
         }

         /// <summary>
         /// Unlike AddTo, returns the parent, so several children can be added in one chain.
         /// </summary>
         public static GameObject AddChild(this GameObject parent, GameObject child) {
             if (child != null)
                 child.transform.SetParent(parent.transform, false);
             return parent;
         }

         public static void SetDepth(this GameObject go, int depth) {
             var widget = go.GetComponent<UIWidget>();
             if (widget != null) {
                 widget.depth = depth;
             }
         }

         public static int GetDepth(this GameObject go) {
             var widget = go.GetComponent<UIWidget>();
             if (widget != null) return widget.depth;
             // Without a widget, depth is the negated rounded local z: z of -3.4 rounds to -3,
             // giving depth 3.
             return -Mathf.RoundToInt(go.transform.localPosition.z);
         }

         public static void SetDepth(this GameObject go, int depth, bool recur) {
             go.SetDepth(depth);
             if (recur) {
                 // Only direct children are visited, and only those whose depth reads 0; they are
                 // set without recursion, so grandchildren keep their depth.
                 foreach (Transform child in go.transform) {
                     var dep = child.gameObject.GetDepth();
                     if (dep == 0)
                         child.gameObject.SetDepth(depth, false);
                 }
             }
         }

         public static void ResetTransform(this GameObject go) {
             go.transform.localPosition = Vector3.zero;
             go.transform.localScale = Vector3.one;
             go.transform.localRotation = Quaternion.identity;
         }
     }
 }
