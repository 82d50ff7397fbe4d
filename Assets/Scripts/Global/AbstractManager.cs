/*
 * Gives each manager type a scene singleton through GetInstance, found lazily and then cached.
 * Destroying an instance clears the cache, and Clear is an empty hook for subclasses.
 */
using UnityEngine;

public abstract class AbstractManager<ManagerType> : MonoBehaviour where ManagerType : MonoBehaviour
{
	#region static
	
	private static ManagerType instance;
	
	public static ManagerType GetInstance()
	{
		if( instance == null )
		{
			instance = FindObjectOfType( typeof( ManagerType ) ) as ManagerType;
		}
		return instance;
	}
	
	#endregion

	public virtual void OnDestroy()
	{
		instance = null;
	}
	 
	public virtual void Clear()
	{
	}
}
