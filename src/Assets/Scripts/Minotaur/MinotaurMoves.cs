/*
 * An empty MonoBehaviour with no behaviour of its own; it can only be added from the Minotaur
 * component menu.
 */
using UnityEngine;

[AddComponentMenu("Minotaur/Minotaur Moves")]
public class MinotaurMoves : MonoBehaviour {
}
