/*
 * Static texture list shared by all code and not tied to any instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadedObjects : MonoBehaviour {

	public static List<Texture2D> MyLoadedSprites = new List<Texture2D>();

}
