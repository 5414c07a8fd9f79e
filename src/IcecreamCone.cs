using UnityEngine;

/* 콘아이스크림 */
public class IcecreamCone : Block {

}
