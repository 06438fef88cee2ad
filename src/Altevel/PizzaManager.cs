/*
 * Builds the pizza on the tray. Start maps each ingredient to its prefab part, CreatePart places a
 * pooled copy on the tray, and DestroyParts returns every placed part to the pool. Start must run
 * before CreatePart.
 */
using System.Collections.Generic;
using System.Linq;
using ObjectsPool;
using UnityEngine;

namespace Altevel
{
    public class PizzaManager : Singleton<PizzaManager>
    {
        public Transform pizzaTray;

        public PizzaPart[] parts;

        private Dictionary<Ingredient, PizzaPart> partDictionary;

        private readonly List<PizzaPart> partsList = new List<PizzaPart>();

        private void Start()
        {
            partDictionary = new Dictionary<Ingredient, PizzaPart>();
            foreach (var part in parts)
            {
                partDictionary[part.type] = part;
            }
        }

        public void CreatePart(Ingredient type)
        {
            // Throws for an ingredient that has no part in the parts array.
            PizzaPart part = ObjectPool.GetComponent<PizzaPart>(partDictionary[type], true, true);

            part.transform.SetParent(pizzaTray);

            // Counted before the new part is added, so the first copy gets images[0] and the
            // second gets images[1]. With 3 sprites, the fourth copy wraps back to images[0].
            int type_count = partsList.Count(x => x.type == part.type);

            part.gameObject.GetComponent<SpriteRenderer>().sprite = part.images[type_count % part.images.Length];
            part.transform.localScale = new Vector3(1f, 1f, 1f);
            // Every part is placed at the tray's position, so the parts stack on one spot.
            part.transform.position = pizzaTray.position;

            partsList.Add(part);
        }

        public void DestroyParts()
        {
            foreach (var part in partsList)
            {
                ObjectPool.ReturnObject(part.gameObject);
            }
            partsList.Clear();
        }
    }
}
