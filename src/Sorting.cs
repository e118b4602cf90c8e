using UnityEngine;

public class Sorting : MonoBehaviour 
{
    //비둘기 sortingOrder를 가지고 있는 자식 오브젝트 2개를 담는 배열 변수
    SpriteRenderer[] SR;
    //자기 자신의 Position 값을 가지고 있는 Transform 컴포넌트 변수
    Transform tr;

    void Awake()
    {
        //자식의 SpriteRenderer 컴포넌트를 가져옵니다.
        SR = GetComponentsInChildren<SpriteRenderer>();
        //두 번째 오브젝트의 스케일 값을 0 으로 설정합니다.
        SR[1].gameObject.transform.localScale = Vector2.zero;
        //자기 자신의 Transform 컴포넌트를 가져옵니다.
        tr = transform;
    }

    void Update()
    {
        //Update마다 비둘기 오브젝트의 sortingOrder 값을 갱신합니다.
        OrderZ();
    }

    //비둘기 오브젝트의 Y값에 따라 sortingOrder를 갱신하는 메소드 입니다.
    void OrderZ()
    {
        // Lower y gives a higher sortingOrder, so birds further down are drawn in front: y = -1.5
        // gives 150, y = 2 gives -200.
        float Z = tr.position.y * 100;
        
        if (Z <= 0)
        {
            Z = Mathf.Abs(Z);
        }
        else
        {
            Z = -Z;
        }

        SR[0].sortingOrder = (int)Z;
        SR[1].sortingOrder = (int)Z;
    }
}
