/*
 * Pooled scroll list of string entries, each drawn by a MusicPlayerListElement.
 */
using UnityEngine;

public class LoadedMusicList : PooledScrollRect<string, MusicPlayerListElement> {

}
