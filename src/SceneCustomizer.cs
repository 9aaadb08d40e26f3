/*
 * An editor tool run from the component's context menu. It deactivates the listed objects and
 * gives each listed material the shader at the same index in ShadersToMaterials, logging a message
 * for each null or unpaired entry.
 */
using UnityEngine;

public class SceneCustomizer : MonoBehaviour {

	public GameObject[] ObjectsToHide;

	public Material[] MaterialsToModify;

	public Shader[] ShadersToMaterials;

	[ContextMenu("Apply settings")]
	void CustomizeNow() {
		for (int c=0;c < ObjectsToHide.Length; c++) {
			if (ObjectsToHide[c] != null) {
				ObjectsToHide[c].SetActiveRecursively(false);
			} else {
				Debug.Log("SceneCustomizer - null object to remove!");
			}
		}

		for (int c=0;c < MaterialsToModify.Length; c++) {
			if (MaterialsToModify[c] != null) {
				// Materials and shaders are paired by index. A material with no shader at its
				// index, or a null one, keeps its current shader.
				if (c<ShadersToMaterials.Length && ShadersToMaterials[c]!=null) {
					MaterialsToModify[c].shader = ShadersToMaterials[c];
				} else {
					Debug.Log("SceneCustomizer - hianyzo shader!");
				}
			} else {
				Debug.Log("SceneCustomizer - null material!");
			}
		}

	}
}
