/*
 * Builds a tube-shaped trail mesh behind a transform. Each frame it records a ring of vertices
 * around the transform's current position, drops rings older than lifeTime, and rebuilds the whole
 * mesh from the rings that remain. The mesh sits on a separate "Trail" object created in Awake at
 * the world origin with identity rotation and scale, so the world-space ring positions serve
 * directly as vertex positions. Older rings are shrunk toward their centre and coloured from a
 * gradient by age. Enabling or disabling this component shows or hides that object, and destroying
 * it destroys the object and mesh.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One recorded ring: its base position and ring vertices at capture time, plus its creation time,
/// which is used for expiry.
/// </summary>
[Serializable]
public class TrailPoint
{
	public float timeCreated;
	public Vector3 basePosition;
	public List<Vector3> circlePoints;
}

public class GunTrail : MonoBehaviour
{
	[SerializeField]
	private Material material;
	[SerializeField]
	private float lifeTime;

	[SerializeField]
	private Transform baseTransform;
	[SerializeField]
	private float radius;
	[SerializeField]
	private int numPoints;
	[SerializeField]
	private float coneCoef;
	[SerializeField]
	private Gradient grad;

	private GameObject trailObject;
	private Mesh trailMesh;
	private Material trailMaterial;
	private bool emit = true;
	/// <summary>
	/// When false, LateUpdate returns at once, so the mesh stays frozen and old rings are not
	/// removed.
	/// </summary>
	private bool use = true;

	public bool Emit
	{
		get
		{
			return emit;
		}
		set
		{
			emit = value;
		}
	}

	public bool Use
	{
		get
		{
			return use;
		}
		set
		{
			if (value != use)
			{
				use = value;
			}
		}
	}

	public bool IsActiveTrail
	{
		get
		{
			return trailObject != null ? trailObject.activeInHierarchy : false;
		}
		set
		{
			if (trailObject != null && value != trailObject.activeInHierarchy)
			{
				trailObject.SetActive(value);
			}
		}
	}

	public Material CurrentMaterial
	{
		get
		{
			return trailMaterial;
		}
		set
		{
			// Needs trailObject to have a renderer; CreateTrail adds one before it first sets this
			// property.
			if (value != trailMaterial)
			{
				trailMaterial = value;
				trailObject.GetComponent<Renderer>().material = trailMaterial;
			}
		}
	}

	private List<TrailPoint> points = new List<TrailPoint>();

	private void Awake()
	{
		CreateTrail();
	}

	private void OnEnable()
	{
		IsActiveTrail = true;
	}

	private void OnDisable()
	{
		IsActiveTrail = false;
	}

	private void OnDestroy()
	{
		DestroyTrail();
	}

	private void LateUpdate()
	{
		if (!Use)
		{
			return;
		}
		if (!Camera.main)
		{
			return;
		}

		if (Emit)
		{
			TrailPoint trailPoint = new TrailPoint();
			trailPoint.basePosition = baseTransform.position;
			trailPoint.circlePoints = MakeCircle(numPoints);
			trailPoint.timeCreated = Time.time;
			points.Add(trailPoint);
		}

		RemoveOldPoints(points);

		if (points.Count == 0)
		{
			trailMesh.Clear();
		}

		if (points.Count > 0)
		{
			Vector3[] vertices = new Vector3[points.Count * numPoints];
			Vector2[] uvs = new Vector2[points.Count * numPoints];
			// Each pair of neighbouring rings needs numPoints quads of 6 indices. The array is
			// sized larger than that, and slots left unfilled keep index 0, which makes zero-area
			// triangles.
			int[] triangles = new int[points.Count * (numPoints * 6 + 6)];

			Color[] colors = new Color[points.Count * numPoints];

			int triIndex = 0;
			float xCoef = 1.0f / points.Count;
			float yCoef = 1.0f / points.Count;
			float colorCoef = 1.0f / points.Count;
			// The scale factor starts at coneCoef for the oldest ring (index 0) and grows by
			// coefStep per ring; for example, coneCoef 0.2 with 4 rings gives 0.2, 0.4, 0.6 and
			// 0.8.
			float coefStep = (1.0f - coneCoef) / points.Count;

			for (int pointIndex = 0; pointIndex < points.Count; pointIndex++)
			{
				TrailPoint currentPoint = points[pointIndex];
				float lifeTimeValue = (Time.time - currentPoint.timeCreated) / lifeTime;

				for (int circlePointIndex = 0; circlePointIndex < numPoints; circlePointIndex++)
				{
					Vector3 circlePoint = currentPoint.circlePoints[circlePointIndex];
					// Scales each vertex about the ring's own recorded base, not about the
					// transform's current position.
					Vector3 newPoint = (circlePoint - currentPoint.basePosition) * (coneCoef + (pointIndex * coefStep)) + currentPoint.basePosition;
					vertices[pointIndex * numPoints + circlePointIndex] = newPoint;

					uvs[pointIndex * numPoints + circlePointIndex] = new Vector2(
							(numPoints - circlePointIndex) * xCoef,
							(points.Count - pointIndex) * yCoef
					);

					// The oldest ring samples the gradient at 1 and the newest at 1/points.Count,
					// the same value used for the v coordinate.
					Color color = grad.Evaluate((points.Count - pointIndex) * colorCoef);
					colors[pointIndex * numPoints + circlePointIndex] = color;
				}

				if (pointIndex > 0)
				{
					for (int index = 0; index < numPoints - 1; index++)
					{
						triangles[triIndex++] = (pointIndex - 1) * numPoints + index;
						triangles[triIndex++] = (pointIndex - 1) * numPoints + (index + 1);
						triangles[triIndex++] = pointIndex * numPoints + index;

						triangles[triIndex++] = (pointIndex - 1) * numPoints + (index + 1);
						triangles[triIndex++] = pointIndex * numPoints + (index + 1);
						triangles[triIndex++] = pointIndex * numPoints + index;
					}

					// This closing quad joins the last vertex of each ring to the first, so the
					// tube has no open seam.
					triangles[triIndex++] = (pointIndex - 1) * numPoints;
					triangles[triIndex++] = pointIndex * numPoints;
					triangles[triIndex++] = (pointIndex - 1) * numPoints + (numPoints - 1);

					triangles[triIndex++] = pointIndex * numPoints;
					triangles[triIndex++] = pointIndex * numPoints + (numPoints - 1);
					triangles[triIndex++] = (pointIndex - 1) * numPoints + (numPoints - 1);
				}
			}

			trailMesh.Clear();
			trailMesh.vertices = vertices;
			trailMesh.uv = uvs;
			trailMesh.colors = colors;
			trailMesh.triangles = triangles;
			trailMesh.RecalculateNormals();
		}
	}

	void RemoveOldPoints(List<TrailPoint> pointList)
	{
		// Matches are collected first and removed afterwards, because removing inside the index
		// loop would shift the items that follow.
		List<TrailPoint> pointsForRemove = new List<TrailPoint>();

		for (int i = 0; i < pointList.Count; i++)
		{
			TrailPoint point = pointList[i];
			if (Time.time - point.timeCreated > lifeTime)
			{
				pointsForRemove.Add(point);
			}
		}

		foreach (var point in pointsForRemove)
		{
			pointList.Remove(point);
		}
	}

	private void CreateTrail()
	{
		trailObject = new GameObject("Trail");
		trailObject.transform.position = Vector3.zero;
		trailObject.transform.rotation = Quaternion.identity;
		trailObject.transform.localScale = Vector3.one;
		trailObject.AddComponent(typeof(MeshFilter));
		trailObject.AddComponent(typeof(MeshRenderer));
		// Copies the serialized material so that changes to the trail's material leave the shared
		// asset untouched.
		CurrentMaterial = new Material(material);

		trailMesh = new Mesh();
		trailObject.GetComponent<MeshFilter>().mesh = trailMesh;
	}

	private void DestroyTrail()
	{
		Destroy(trailObject);
		Destroy(trailMesh);
	}

	private List<Vector3> MakeCircle(int numOfPoints)
	{
		// Rotates the start point repeatedly by 360/n degrees about z, so the ring lies in the XY
		// plane; for example, n 4 and radius 1 gives (0,1,0), (-1,0,0), (0,-1,0), (1,0,0).
		float angle = 360.0f / numOfPoints;
		List<Vector3> circlePoints = new List<Vector3>();
		Quaternion quaternion = Quaternion.Euler(0, 0, angle);

		Vector3 startPoint = new Vector3(0, radius, 0);
		circlePoints.Add(startPoint);

		for (int index = 0; index < numOfPoints; index++)
		{
			Vector3 lastPoint = circlePoints[circlePoints.Count - 1];

			Vector3 point = quaternion * lastPoint;
			Debug.DrawLine(point, lastPoint, Color.red, Time.deltaTime);
			circlePoints.Add(point);
		}

		for (int i = 0; i < numOfPoints; i++)
		{
			circlePoints[i] += baseTransform.position;
		}

		return circlePoints;
	}
}
