/*
 * Flashes a particle effect on a button. Each run spawns an effect from BoundResourcesManager
 * under effectPoint, hides hidePoint, waits showTime seconds, then destroys the effect and shows
 * hidePoint again. With isAuto set, Update counts a timer down and starts a run every LIGHT_CD
 * seconds, while PlayOneShot starts one at once and restarts that interval. isBtnAni marks a
 * running flash so runs do not overlap, cur holds the coroutine so StopPlay and OnDisable can end
 * it, and the stored canvas layer is applied to each new effect.
 */
using System;
using BrivaRix.HiBase.Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BrivaRix.CallaVikView.View
{
    public class BtnAniController : MonoBehaviour
    {
        #region Hint效果
        /// <summary>
        /// Set from the start of BtnLight until the run ends or is stopped. While it is set,
        /// BtnLight exits at once.
        /// </summary>
        private bool isBtnAni;
        [SerializeField]
        private ParticleType type;
        [SerializeField]
        private RectTransform effectPoint;
        [SerializeField]
        private RectTransform hidePoint;
        /// <summary>
        /// 闪光间隔
        /// </summary>
        [SerializeField]
        private float LIGHT_CD = 20.0f;
        [SerializeField]
        private bool isAuto = true;
        /// <summary>
        /// Seconds a flash stays up before it is removed. When infiniteTime is set the countdown
        /// never runs, so the flash lasts until the object is deactivated or StopPlay is called.
        /// </summary>
        [SerializeField]
        private float showTime=5.0f;
        [SerializeField]
        private List<Transform> moveLs;
        [SerializeField]
        private bool infiniteTime;
        private Transform curEffect;
        /// <summary>
        /// Seconds left until the next automatic flash. It starts at zero, so with isAuto the first
        /// flash begins on the first Update.
        /// </summary>
        private float timer;
        private int layer;
        private Coroutine cur = null;
        [SerializeField]
        private string path;

        private List<MoveInfo> startLs = new List<MoveInfo>();


        public void SetPath(string path)
        {
            this.path = path;
        }
        public void Update()
        {
            if (isAuto)
            {
                RefreshHint();
            }
        }

        /// <summary>
        /// Ends any flash right away: it stops the coroutine, destroys the effect and every child
        /// of this object, and shows hidePoint again. A stopped coroutine never reaches the cleanup
        /// at the end of BtnLight, so this method does that cleanup itself.
        /// </summary>
        public void StopPlay()
        {
            MoveToBefore();
            if (cur != null)
            {
                StopCoroutine(cur);
                cur = null;
            }
            if (curEffect != null)
            {
                Destroy(curEffect.gameObject);
            }
            try
            {
                if (this.transform != null)
                {
                    for (int i = this.transform.childCount - 1; i >= 0; i--)
                    {
                        Transform child = this.transform.GetChild(i);
                        Destroy(child.gameObject);
                    }
                }
            }
            catch (Exception)
            {
            }
            if (hidePoint != null)
            {
                hidePoint.gameObject.SetActive(true);
            }

            isBtnAni = false;
        }

        public void SetCanvasLayer(int layer)
        {
            this.layer = layer;
            SetLayer();
        }

        /// <summary>
        /// Clearing isBtnAni first lets BtnLight's guard pass. The coroutine starts only when this
        /// object and all its parents are active, because Unity cannot start a coroutine on an
        /// inactive object. Resetting timer makes the next automatic flash wait a full LIGHT_CD,
        /// which is 20 seconds with the default.
        /// </summary>
        public void PlayOneShot()
        {
            isBtnAni = false;
            if (cur != null)
            {
                StopPlay();
            }
            if (IsAllActive())
            {
                cur = StartCoroutine(BtnLight());
            }
            timer = LIGHT_CD;
        }

        private void RefreshHint()
        {
            // The reset happens before the decrement below, so the interval of LIGHT_CD is counted
            // from this frame.
            if (timer <= 0.0f)
            {
                // A flash still running keeps its handle, so StopPlay can still stop it.
                if (!isBtnAni)
                    cur = StartCoroutine(BtnLight());
                timer = LIGHT_CD;
            }

            timer -= Time.deltaTime;
        }

        /// <summary>
        /// Walks from this transform up to the root. It returns false at the first object whose
        /// activeSelf is false, and true only when every object on the way is active.
        /// </summary>
        public bool IsAllActive()
        {
            bool IsActive = false;
            Transform tempParent = this.gameObject.transform;
            while (true)
            {
                if (tempParent == null)
                {
                    IsActive = true;
                    break;
                }
                if (tempParent.gameObject.activeSelf == false)
                {
                    IsActive = false;
                    break;
                }
                tempParent = tempParent.transform.parent;
            }
            return IsActive;
        }

        /// <summary>
        /// 获取当前的特效的子孙
        /// </summary>
        /// <param name="index">按照顺序</param>
        /// <returns>子节点</returns>
        public Transform GetChild(int index = 0)
        {
            // Reads from the current effect, which BtnLight sets, so this is only usable while a
            // flash is showing.
            return curEffect.transform.GetChild(index);
        }

        public ComponentBindTool GetComponentBindTool()
        {
            return curEffect.GetComponent<ComponentBindTool>();
        }

        /// <summary>
        /// Pushes the stored layer to the effect's ParticleLayerSet, if the effect has one. It runs
        /// when the layer changes and again for each new effect.
        /// </summary>
        private void SetLayer()
        {
            if (curEffect != null)
            {
                ParticleLayerSet layer = curEffect.GetComponent<ParticleLayerSet>();
                if (layer != null)
                {
                    layer.TargetLayer = this.layer;
                    layer.SetTargetLowLayer();
                }
            }

        }


        private IEnumerator BtnLight()
        {
            if (isBtnAni == true) yield break;
            isBtnAni = true;

            // A new effect is taken from the pool by particle type on each run. It is parented
            // under effectPoint with its local transform reset, so it sits exactly at that anchor
            // at scale one.
            curEffect = BoundResourcesManager.GetParticle(type);
            SetLayer();
            curEffect.SetParent(this.effectPoint);
                    curEffect.localPosition = Vector3.zero;
                    curEffect.localScale = Vector3.one;
                    curEffect.localRotation = Quaternion.identity;



            MoveToEffect();
            if (hidePoint != null)
            {
                hidePoint.gameObject.SetActive(false);
            }
            float timer = showTime;
            // The loop ends when the time runs out or when this object's activeSelf becomes false.
            // With infiniteTime the countdown never moves, so only deactivation or StopPlay ends
            // the run.
            while (true)
            {
                if (timer <= 0.0f)
                {
                    break;
                }
                if(infiniteTime==false)
                    timer -= Time.deltaTime;
                if (gameObject.activeSelf == false)
                {
                    break;
                }
                yield return null;
            }


            MoveToBefore();
            if (curEffect != null)
            {
                Destroy(curEffect.gameObject);
            }
            // hidePoint is restored here only when a coroutine handle exists. PlayOneShot and
            // RefreshHint both store one when they start a run.
            if (hidePoint != null && cur != null)
            {
                hidePoint.gameObject.SetActive(true);
            }

            isBtnAni = false;
        }

        public bool IsPlay()
        {
            return isBtnAni;
        }

        private void MoveToEffect()
        {
        }
    
        /// <summary>
        /// Coroutines stop anyway on disable; the running flash is ended here as well, so the
        /// next auto flash can start.
        /// </summary>
        public void OnDisable()
        {
            if (cur != null)
            {
                StopCoroutine(cur);
            }
            if (curEffect != null)
            {
                Destroy(curEffect.gameObject);
            }
            if (hidePoint != null)
            {
                hidePoint.gameObject.SetActive(true);
            }
            isBtnAni = false;
        }

        private void MoveToBefore()
        {
        }

        #endregion
    }

    public class MoveInfo
    {
        public Vector3 Pos;
        public Transform Parent;
        public Transform Cur;
    }
}
