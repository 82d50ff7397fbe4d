/*
 * Extension helpers for GameObject and Transform. They walk up the parent chain to find
 * components, reparent with a reset local transform, get or add a component, and set the active
 * state or layer of children. The upward searches start at the object itself and stop at the root.
 * SetParent relies on the Reset extension from TransformExtension.
 */
using UnityEngine;
using System.Collections;

static class GameObjectExtension
{
	public static T GetComponentInParent<T>(this GameObject obj) where T : Component
	{
		// The object itself is checked first, and the nearest match up the chain wins; the break
		// before advancing stops the loop at the root, where transform.parent is null.
		for (GameObject parent = obj; parent != null; parent = parent.transform.parent.gameObject)
		{
			T result = parent.GetComponent<T>();
            if (result != null) return result;

            if (parent.transform.parent == null) break;
		}

		return null;
	}

	public static T[] GetComponentsInParent<T>(this GameObject obj) where T : Component
    {
        GameObject parent = obj;
        ArrayList list = new ArrayList();
        // Results are appended from the object upward, so components on the object come first and
        // those on the root come last.
        for (; parent != null; parent = parent.transform.parent != null ? parent.transform.parent.gameObject : null)
        {
            T[] result = parent.GetComponents<T>();
            if (result != null)
            {
                foreach (var r in result)
                {
                    list.Add(r);
                }

            }
        }

        return (T[])list.ToArray(typeof(T));
    }

    public static void AdoptedChild(this GameObject obj, GameObject parent)
    {
        obj.transform.parent = parent.transform;
        // Only position and rotation are zeroed and local scale is left as it was, whereas
        // SetParent also sets scale to one.
        obj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        obj.transform.localRotation = Quaternion.identity;
    }
    public static void SetParent(this Transform obj, Transform parent)
    {
        obj.parent = parent;
        obj.Reset();
    }

    public static T ReliableGetComponent<T>(this GameObject obj) where T:Component
    {
        T component = obj.GetComponent<T>();
        if (component == null)
        {
            // An existing component is reused, so calling this twice on the same object never adds
            // a second one.
            component = obj.AddComponent<T>();
        }

        return component;
    }

    public static void SetActiveAllChilds(this GameObject obj, bool state)
    {
        int count = obj.transform.childCount;
        for( int i = 0; i < count; ++i)
        {
            // Only direct children change; grandchildren keep their own active state.
            obj.transform.GetChild(i).gameObject.SetActive(state);
        }
    }

    public static void ChangeLayer(this GameObject obj, int layer) 
    {
        obj.layer = layer;
        int count = obj.transform.childCount;

        for( int i=0; i<count; ++i)
        {
            GameObject child = obj.transform.GetChild(i).gameObject;
            child.layer = layer;
            // The recursion reaches every descendant at any depth.
            ChangeLayer(child, layer);
        }
    }

}
