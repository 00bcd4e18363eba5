using UnityEngine;
using System;

[Serializable]
public class DecalAtlas//Атлас - графический файл с несколькими основными маленькими картинками, а так же данные по нему.
{
	public int cost;
	public Texture2D atlas;
	public int plusForCounter;
	public DecalCategory category;
}
