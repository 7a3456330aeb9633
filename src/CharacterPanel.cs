/*
 * A component with no members beyond those of MonoBehaviour.
 */
using UnityEngine;

public class CharacterPanel : MonoBehaviour {
}
