// Stand-in for the Unity engine: Transform, with world values that follow the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

/// <summary>
/// Keeps local position, rotation and scale and derives world values by walking up the parents, and
/// changing the parent keeps the world pose. Unlike Unity, where root, TransformPoint and
/// InverseTransformPoint are public, this stub makes them internal.
/// </summary>
public class Transform : Component, IEnumerable {
	Transform mParent;
	readonly List<Transform> mChildren = new List<Transform>();
	Vector3 mLocalPosition = Vector3.zero;
	Quaternion mLocalRotation = Quaternion.identity;
	Vector3 mLocalScale = new Vector3(1f, 1f, 1f);

	public Vector3 localPosition {
		get { return mLocalPosition; }
		set { mLocalPosition = value; }
	}

	public Quaternion localRotation {
		get { return mLocalRotation; }
		set { mLocalRotation = value; }
	}

	public Vector3 localScale {
		get { return mLocalScale; }
		set { mLocalScale = value; }
	}

	public Vector3 position {
		get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
		set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
	}

	public Quaternion rotation {
		get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
		set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
	}

	public Vector3 lossyScale {
		get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
	}

	public Transform parent {
		get { return mParent; }
		set {
			if(mParent == value) return;
			Vector3 p = position;
			Quaternion r = rotation;
			Vector3 s = lossyScale;
			if(mParent != null) mParent.mChildren.Remove(this);
			mParent = value;
			if(mParent != null) mParent.mChildren.Add(this);
			position = p;
			rotation = r;
			Vector3 ps = mParent == null ? new Vector3(1f, 1f, 1f) : mParent.lossyScale;
			mLocalScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
		}
	}

	internal Transform root {
		get { return mParent == null ? this : mParent.root; }
	}

	internal Vector3 TransformPoint(Vector3 p){
		return position + rotation * Vector3.Scale(lossyScale, p);
	}

	internal Vector3 InverseTransformPoint(Vector3 p){
		Vector3 s = lossyScale;
		Vector3 v = Quaternion.Inverse(rotation) * (p - position);
		return new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
	}

	public void Translate(float x, float y, float z){
		Translate(new Vector3(x, y, z));
	}

	public void Translate(Vector3 translation){
		position = position + rotation * translation;
	}

	public void Translate(Vector3 translation, Space relativeTo){
		position = position + (relativeTo == Space.World ? translation : rotation * translation);
	}

	public void Rotate(float xAngle, float yAngle, float zAngle){
		mLocalRotation = mLocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
	}

	public void RotateAround(Vector3 point, Vector3 axis, float angle){
		Quaternion q = Quaternion.AngleAxis(angle, axis);
		position = point + q * (position - point);
		rotation = q * rotation;
	}

	public Transform FindChild(string name){
		return mChildren.Find(t => t.name == name);
	}

	public IEnumerator GetEnumerator(){
		return mChildren.ToArray().GetEnumerator();
	}
}
}
