using UnityEngine;

// Resources manager to load conditional resources based on game logic
public class CKResources : MonoBehaviour
{
	public static Object Load(string name)
	{
		Object ret = Resources.Load( name );
		return ret;
	}
	
	public static void Init()
	{
	}

	public static void Init2()
	{
	}	
}
