/*
 * Pooled scroll list of Color entries, each drawn by a ColorListElement.
 */
using UnityEngine;

public class ColorList : PooledScrollRect<Color, ColorListElement> {

}
