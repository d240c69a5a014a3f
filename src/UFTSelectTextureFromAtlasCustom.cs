using UnityEngine;

/// <summary>
/// Picks the picture of a marker from its atlas: textureIndex is the picture's place in the atlas,
/// which the marker passes on to the player's event icon.
/// </summary>
public class UFTSelectTextureFromAtlasCustom : MonoBehaviour
{
	public int textureIndex;
}
