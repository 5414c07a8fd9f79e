using UnityEngine;

/* 막대아이스크림(얼음) */
public class IcePop : Block {

}
