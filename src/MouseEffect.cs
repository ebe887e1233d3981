/*
 * Shows a drag effect that follows the cursor in world space. MouseDown starts a list of sampled
 * points, and Update, called each frame, adds a point whenever the cursor has moved far enough.
 * The effect appears once enough points exist, and MouseUp hides it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MouseEffect
{
	public Transform effectNode;
	public float moveDistance;
	public int needPoint;

	Vector2 _mouseDownPos;
	List<Vector2> _mouseDragPos;
	bool _isMouseDown;

	public MouseEffect(Transform effectNode, float moveDistance, int needPoint)
	{
		this.effectNode = effectNode;
		this.moveDistance = moveDistance;
		this.needPoint = needPoint;
	}

	public static Vector2 GetMousePosition
	{
		get {
			Vector3 mousePos = Input.mousePosition;
			// The cursor is clamped to the screen before conversion, so dragging off-screen pins
			// the effect at the screen edge.
			mousePos.x = Mathf.Clamp(mousePos.x, 0, Screen.width);
			mousePos.y = Mathf.Clamp(mousePos.y, 0, Screen.height);
			mousePos.z = -10;
			return Camera.main.ScreenToWorldPoint(mousePos);
		}
	}

	public void MouseDown()
	{
		_mouseDownPos = GetMousePosition;
		_mouseDragPos = new List<Vector2> { _mouseDownPos };
		_isMouseDown = true;

		var trailRenderer = effectNode.GetComponentInChildren<TrailRenderer>();
		if (trailRenderer)
		{
			trailRenderer.Clear();
		}
		Update();
	}

	public void MouseUp()
	{
		ToggleEffcts(false);
		_isMouseDown = false;
	}


	public void Update()
	{
		if (!_isMouseDown) return;
		Vector2 currentPos = GetMousePosition;
		Vector2 lastPos = _mouseDragPos[_mouseDragPos.Count - 1];


		// Distance is measured from the last kept point, not from the previous frame. For example,
		// with moveDistance 0.5 and needPoint 3, the effect shows after the start point plus three
		// moves of 0.5 or more.
		if (Vector2.Distance(currentPos, lastPos) >= moveDistance)
			_mouseDragPos.Add(currentPos);

		if (_mouseDragPos.Count > needPoint)
		{
			effectNode.transform.position = currentPos;
			ToggleEffcts(true);
		}
	}

	void ToggleEffcts(bool visible)
	{
		if (visible && !effectNode.gameObject.activeSelf)
		{
			effectNode.gameObject.SetActive(true);
		}

		if (!visible)
		{
			effectNode.gameObject.SetActive(false);
		}
	}
}
