/*
 * Base component giving subclasses a shared protected RectTransform field.
 */
using UnityEngine;

public class XCanvasPrimitiveBase : XMonoObject {
	protected RectTransform rectTransform;
}
