/*
 * Moves a projectile forward along its local z axis every frame and, on touching any trigger not
 * named Bullet, spawns sparks and destroys itself.
 */
using System;
using UnityEngine;

[Serializable]
public class Bullet : MonoBehaviour
{
    public GameObject SparksPrefab;
    public int BulletSpeed = 300;

    void Update() 
    {
        transform.Translate(0, 0,BulletSpeed*Time.deltaTime);
    }

    void OnTriggerEnter(Collider collisionInfo) 
    {
        if (collisionInfo.gameObject.name != "Bullet") 
        {
            Instantiate(SparksPrefab, transform.position,transform.rotation);
            Destroy(gameObject);
        }
    }
}
