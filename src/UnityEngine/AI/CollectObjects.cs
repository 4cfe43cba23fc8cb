/*
 * Enumerates three object-collection scopes: All, Volume and Children, inside UnityEngine.AI.
 */
using UnityEngine;
using UnityEngine.AI;

namespace UnityEngine.AI
{
public enum CollectObjects
{
	All,
	Volume,
	Children,
	};
}
