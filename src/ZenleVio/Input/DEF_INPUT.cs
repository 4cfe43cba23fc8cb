/*
 * Holds the pixel distance that separates a mouse click from a drag.
 */
using UnityEngine;

namespace ZenleVio.Input
{
	class DEF_INPUT
	{
        public const float CLICK_TO_DRAG_THRESHOLD = 7f;
	}
}
