/*
 * Spawns NumberOfNPC text objects at the origin in Start, each showing a yellow "@" at font size
 * 96. A SpawnType of 0 selects TextMeshPro components, and any other value selects legacy TextMesh
 * drawn with TheFont.
 */
using UnityEngine;


namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {

        public int SpawnType;
        public int NumberOfNPC = 12;
        public Font TheFont;



        void Awake()
        {

        }


        // Use this for initialization
        void Start()
        {
            // A NumberOfNPC of zero or less spawns nothing.
            for (int i = 0; i < NumberOfNPC; i++)
            {
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMeshPro text = go.AddComponent<TextMeshPro>();
                    text.alignment = TextAlignmentOptions.Center;
                    text.fontSize = 96;

                    text.text = "@";
                    text.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMesh text = go.AddComponent<TextMesh>();

                    // The renderer takes the font's material so the glyphs draw with TheFont's
                    // texture; TheFont must be assigned when SpawnType is not 0.
                    text.GetComponent<Renderer>().sharedMaterial = TheFont.material;

                    text.font = TheFont;
                    text.anchor = TextAnchor.MiddleCenter;
                    text.fontSize = 96;

                    text.color = new Color32(255, 255, 0, 255);
                    text.text = "@";
                }
            }
        }

    }
}
