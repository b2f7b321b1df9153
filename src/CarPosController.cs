/*
 * Re-ranks every frame: a swap sort orders fCars by curPoint, highest first, then each car gets
 * its 1-based place through UpdatePos. CanvasController.finish disables this component, which
 * freezes the order for the results.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarPosController : MonoBehaviour
{

    public List<CarPosSprite> fCars = new List<CarPosSprite>();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        SortCar();
    }

    public void SortCar()
    {
        CarPosSprite temp = null;
        for (int i = 0; i < fCars.Count; i++)
        {
            for (int j = i + 1; j < fCars.Count; j++)
            {
                if (fCars[i].curPoint < fCars[j].curPoint)
                {
                    temp = fCars[i];
                    fCars[i] = fCars[j];
                    fCars[j] = temp;
                }
            }
        }
        for (int i = 0; i < fCars.Count; i++)
        {
            fCars[i].UpdatePos(i + 1);
        }
    }
}
