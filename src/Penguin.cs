using UnityEngine;

/// <summary>
/// Counts live instances through enable and disable, so deactivating one on the board also drops it
/// from the count.
/// </summary>
public class Penguin : Block 
{
    //**이 오브젝트가 현재 보드에 총 몇 개 있는지 기록 (리턴되는 BS를 참조라 생각하면 안됨!)
    public static int TotalCount { get; private set; }
    
    //**오브젝트가 처음 활성화 될 때, 끌 때 위쪽 TotalCound 값을 변경해준다
    private void OnEnable()
    {
        TotalCount++;
    }

    private void OnDisable()
    {
        TotalCount--;
    }
}
