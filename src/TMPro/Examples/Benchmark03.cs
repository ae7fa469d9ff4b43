/*
 * Spawns NumberOfNPC text objects at the world origin when the scene starts, each showing a yellow
 * "@" at font size 96. SpawnType picks the renderer: 0 adds a TextMeshPro component, and any other
 * value adds a legacy TextMesh drawn with TheFont.
 */
using UnityEngine;


namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType = 0;
        public int NumberOfNPC = 12;
        public Font TheFont;


        void Awake()
        {
        }

        void Start()
        {

            // A zero or negative NumberOfNPC skips the loop, so nothing is spawned.
            for (int i = 0; i < NumberOfNPC; i++)
            {
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    go.transform.position = Vector3.zero;

                    TextMeshPro textMeshPro = go.AddComponent<TextMeshPro>();
                    textMeshPro.alignment = TextAlignmentOptions.Center;
                    textMeshPro.fontSize = 96;
                    textMeshPro.text = "@";
                    textMeshPro.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    // This branch needs TheFont to be assigned, because both the renderer's
                    // material and the TextMesh font come from it.
                    GameObject go = new GameObject();
                    go.transform.position = Vector3.zero;

                    TextMesh textMesh = go.AddComponent<TextMesh>();

                    textMesh.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    textMesh.font = TheFont;

                    textMesh.anchor = TextAnchor.MiddleCenter;
                    textMesh.fontSize = 96;
                    textMesh.color = new Color32(255, 255, 0, 255);
                    textMesh.text = "@";

                }
            }

        }
    }
}
