/*
 * Static helpers for layer masks, camera visibility tests, z-ordering of positions, debug line
 * drawing and mapping physics layers to CollisionLayers values. The camera tests use Camera.main,
 * so a camera tagged MainCamera must exist when they are called.
 */
using UnityEngine;

public class Utility {

	private static string LEFT_FENCE_LAYER_STR  = "FenceLeft";
	private static string RIGHT_FENCE_LAYER_STR = "FenceRight";
	private static string ROAD_LAYER_STR = "Road";
	private static string VEHICLE_LAYER_STR = "Vehicle";

	/// <summary>
	/// Shift binds tighter than &amp;, so layer 3 tests bit value 8 of the mask.
	/// </summary>
	public static bool IsInLayer(int checkLayer, LayerMask layerMask) {
		return (layerMask.value & 1 << checkLayer) > 0;
	}

	/// <summary>
	/// Creates a new empty GameObject in the scene that carries only the copied position, rotation
	/// and scale; the caller must destroy it when finished.
	/// </summary>
	public static Transform GetTransformCopy(Transform objTransform) {
		Transform carrier = new GameObject {
			transform = {
				position = objTransform.position,
				rotation = objTransform.rotation,
				localScale = objTransform.localScale
			}
		}.transform;

		return carrier;
	}

	/// <summary>
	/// A negative viewport z means the point lies behind the camera plane.
	/// </summary>
	public static bool IsBehindCamera(Vector3 pos) {
		if (Camera.main.WorldToViewportPoint(pos).z < 0) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Tests the collider's axis-aligned bounds box against the frustum, so a collider can count as
	/// visible even when only its box corner is inside.
	/// </summary>
	public static bool IsWithinCameraBounds(Collider collider) {
		Plane[] planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
		if(GeometryUtility.TestPlanesAABB(planes, collider.bounds)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Orders positions by z alone; x and y never affect the result.
	/// </summary>
	public static int ComparePosition(Vector3 pos1, Vector3 pos2) {
		if (pos1.z > pos2.z) {
			return 1;
		} else if (pos1.z < pos2.z) {
			return -1;
		}
		return 0;
	}

	/// <summary>
	/// Both ends are raised 1 unit so the debug ray is drawn above the surface rather than inside
	/// it.
	/// </summary>
	public static void DrawLine(Vector3 fromPos, Vector3 toPos, Color color) {
		fromPos.y += 1;
		toPos.y += 1;
		Debug.DrawRay(fromPos, toPos - fromPos, color);
	}

	/// <summary>
	/// If the layer matches none of the four names, collisionLayer keeps the value it came in with.
	/// </summary>
	public static void SetCollisionLayer(int layer, ref CollisionLayers collisionLayer) {
		if(layer == LayerMask.NameToLayer(LEFT_FENCE_LAYER_STR)) {
			collisionLayer = CollisionLayers.FenceLeft;
		}
		else if(layer == LayerMask.NameToLayer(RIGHT_FENCE_LAYER_STR)) {
			collisionLayer = CollisionLayers.FenceRight;
		}
		else if(layer == LayerMask.NameToLayer(ROAD_LAYER_STR)) {
			collisionLayer = CollisionLayers.Road;
		}
		else if(layer == LayerMask.NameToLayer(VEHICLE_LAYER_STR)) {
			collisionLayer = CollisionLayers.Vehicle;
		}
	}

	public static void SetParentToChilds(Transform[] childList, Transform parent){
		foreach(Transform child in childList) {
			child.parent = parent;
		}
	}
}
