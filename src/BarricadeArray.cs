/*
 * Builds a grid of partGO copies under this barricade, one per Update frame, offset by half the
 * grid size so the grid sits around the origin. Columns are spanX apart and rows spanY apart, and
 * when slideFlag is set, odd rows shift left by half a column.
 */
using UnityEngine;



public class BarricadeArray:BarricadeBase
{
    [SerializeField]
    GameObject partGO;

    [SerializeField]
    int xNum=8;

    [SerializeField]
    int yNum=8;

    [SerializeField]
    float spanX=1;

    [SerializeField]
    float spanY=1;

    [SerializeField]
    bool slideFlag=true;

    int xCreate=0;
    int yCreate=0;

    public override void Update()
    {
        base.Update();

        if(xCreate<xNum || yCreate<yNum)
        {
            GameObject go=Instantiate(partGO) as GameObject;
            go.transform.parent=transform;
            Vector3 pos=new Vector3(-(xNum*spanX/2f)+xCreate*spanX-((slideFlag && yCreate%2==1)?spanX/2f:0f),-(yNum*spanY/2f)+yCreate*spanY,0);
            go.transform.localPosition=pos;

            if(++xCreate>xNum)
            {
                xCreate=0;
                yCreate++;
            }
        }
    }
}
