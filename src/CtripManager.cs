/*
 * Adds no members and offers only the shared instance inherited from its base.
 */
using UnityEngine;

public class CtripManager : MonoSingleton<CtripManager> {
	
}
