// Stand-in for Unity's UI (UnityEngine.UI): the text, image and slider members the scripts read
// and set, and the mesh-effect types that Gradient derives from. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text;
	}

	public class Image : Behaviour {
		public float fillAmount;
	}

	public class Slider : Behaviour {
		float current;
		public float minValue, maxValue = 1;
		public Action<float> onValueChanged;
		// Fires onValueChanged when the value changes.
		public float value {
			get => current;
			set {
				value = Mathf.Clamp(value, minValue, maxValue);
				if (value == current) return;
				current = value;
				onValueChanged?.Invoke(value);
			}
		}
	}

	public struct UIVertex {
		public Vector3 position;
		public Color32 color;
	}

	public class VertexHelper {
		public List<UIVertex> vertices = new List<UIVertex>();
		public int currentVertCount => vertices.Count;
		public void GetUIVertexStream(List<UIVertex> stream) => stream.AddRange(vertices);
		public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = vertices[i];
		public void SetUIVertex(UIVertex vertex, int i) => vertices[i] = vertex;
	}

	public abstract class BaseMeshEffect : MonoBehaviour {
		public bool IsActive() => isActiveAndEnabled;
		public abstract void ModifyMesh(VertexHelper vh);
	}
}
