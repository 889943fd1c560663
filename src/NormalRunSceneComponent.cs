/*
 * Runs a guided fire-emergency scene as a queue of coroutine steps: StartComponent fills
 * scenarioManager.stepsList, yunxing starts it, and NextStep advances it two seconds after it is
 * called. Most steps first delete, by name, the timed tasks the previous step added. They then
 * show or hide scene entities, play Animation clips and DOTween moves, and call a Show_ method on
 * ListenerFrameComponent.Instance.normalRun to drive the matching panel. Many final timed tasks
 * call JudgeModelToChange, which sets a different normalRun flag in Offline mode than in other
 * modes. Shared state includes the default transform lists restored by EnvInit and the spotlight
 * flicker coroutine started in Step8 and stopped in Step21.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DltFramework;
using Microsoft.MixedReality.Toolkit;
using Microsoft.MixedReality.Toolkit.Input;
using QRTracking;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.Networking;
using UnityEngine.UI;

public class NormalRunSceneComponent : SceneComponent
{
    /// <summary>
    /// Local positions captured per entry of envEntityNameList; index i here belongs to
    /// envEntityNameList[i], and EnvInit reads them back by the same index.
    /// </summary>
    public List<Vector3> DeviceSplitDefaultPositionList;
    public List<Vector3> DeviceSplitDefaultRotationList;

    public List<bool> DeviceSplitDefaultSecList;

    /// <summary>
    /// Snapshots the current local transform of each device entity so EnvInit can later put the
    /// scene back to this layout.
    /// </summary>
    public void SetDeviceSplitDefaultPosition()
    {
        // Clearing first makes a repeat call replace the snapshot instead of appending, which
        // would shift every index out of step with envEntityNameList.
        DeviceSplitDefaultPositionList.Clear();
        DeviceSplitDefaultRotationList.Clear();

        for (int i = 0; i < envEntityNameList.Count; i++)
        {
            // Local values are stored, so the restore is relative to each entity's parent, not to
            // world space.
            DeviceSplitDefaultPositionList.Add(this.GetEntity(envEntityNameList[i].deviceEntityName)
                .transform.localPosition);
            DeviceSplitDefaultRotationList.Add(this.GetEntity(envEntityNameList[i].deviceEntityName)
                .transform.localEulerAngles);
        }
    }

    [AddListenerEvent]
    public void EnvInit()
    {
        for (int i = 0; i < envEntityNameList.Count; i++)
        {
            EnvIdleEntity envEntity = envEntityNameList[i];
            GameObject entityInScene = GetEntity<EntityItem>(envEntity.deviceEntityName).gameObject;
            entityInScene.transform.localPosition = DeviceSplitDefaultPositionList[i];
            entityInScene.transform.localEulerAngles = DeviceSplitDefaultRotationList[i];
            // The per-entry entitySec flag alone decides whether the entity starts visible,
            // whatever its state was before the reset.
            entityInScene.SetActive(envEntity.entitySec);
        }

        // Runs only after every listed entity has been repositioned and had its active state set.
        EntityReleaseProcess("init");
    }

    [SerializeField]
    public List<EnvIdleEntity> envEntityNameList;

    public ScenarioManager scenarioManager;

    GameObject HintText;

    GameObject HintBg;

    private Coroutine flickerCoroutine;

    public override void EndComponent()
    {
    }

    public override void StartComponent()
    {
        // Returning here also skips caching the hint objects and queuing any step, so yunxing
        // would then start a scenario with no steps.
        if (scenarioManager == null)
        {
            Debug.LogError("ScenarioManager reference is not set in NormalRunSceneComponent.");
            return;
        }

        HintText = GetEntity<Transform>("HintText").gameObject;

        HintBg = GetEntity<Transform>("HintBg").gameObject;

        // Steps are queued in list order, not by method name: Step6 runs before Step4 and Step5,
        // and Step7 is never queued, so Step4 deletes Step6's tasks. A step added or moved changes
        // which Step method the scenario manager reaches next.
        scenarioManager.stepsList.Add(new StepData(Step1));
        scenarioManager.stepsList.Add(new StepData(Step2));
        scenarioManager.stepsList.Add(new StepData(Step3));
        scenarioManager.stepsList.Add(new StepData(Step6));
        scenarioManager.stepsList.Add(new StepData(Step4));
        scenarioManager.stepsList.Add(new StepData(Step5));
        scenarioManager.stepsList.Add(new StepData(Step8));
        scenarioManager.stepsList.Add(new StepData(Step9));
        scenarioManager.stepsList.Add(new StepData(Step10));
        scenarioManager.stepsList.Add(new StepData(Step11));
        scenarioManager.stepsList.Add(new StepData(Step12));
        scenarioManager.stepsList.Add(new StepData(Step13));
        scenarioManager.stepsList.Add(new StepData(Step14));
        scenarioManager.stepsList.Add(new StepData(Step15));
        scenarioManager.stepsList.Add(new StepData(Step16));
        scenarioManager.stepsList.Add(new StepData(Step17));
        scenarioManager.stepsList.Add(new StepData(Step18));
        scenarioManager.stepsList.Add(new StepData(Step19));

        scenarioManager.stepsList.Add(new StepData(Step20));
        scenarioManager.stepsList.Add(new StepData(Step21));
        scenarioManager.stepsList.Add(new StepData(Step22));
    }

    [SerializeField]
    private float distance;

    [AddListenerEvent]
    public float DistanceForCanAndEnv()
    {
        return distance;
    }

    [AddListenerEvent]
    public Transform ReturnControCanvas()
    {
        return GetEntity<Transform>("ControlCanvas");
    }

    public Transform ReturnEnvTrans()
    {
        return GetEntity<Transform>("Env");
    }

    private void DistanceLogic()
    {
        Transform env = GetEntity<Transform>("Env");
        Transform canvas = ListenerFrameComponent.Instance.normalRun.GetCanvas();
        JudgeDistance(env, canvas);
    }

    private void JudgeDistance(Transform env, Transform canvas)
    {
        // World-space vertical gap only: a canvas at y 1.5 over an Env at y 0.2 stores 1.3, and a
        // canvas below Env gives a negative value.
        distance = canvas.position.y - env.position.y;
    }

    [AddListenerEvent]
    public void yunxing()
    {
        // Starts the scenario on whatever StartComponent queued; if StartComponent returned early,
        // the list holds no steps.
        scenarioManager.StartScenario();
        // Logs the queue length, which is 21 after StartComponent runs once.
        Debug.LogWarning("事件长度为：  " + scenarioManager.stepsList.Count);
    }

    [AddListenerEvent]
    public void NextStep()
    {
        ListenerFrameComponent.Instance.normalRun.ChangeBoolState();
        // Invoke finds SecondTodo by its string name, so renaming that method stops the advance
        // without a compile error; each call schedules its own advance, so two calls inside two
        // seconds move two steps.
        Invoke("SecondTodo", 2f);
    }

    private void SecondTodo()
    {
        scenarioManager.NextStep();
    }

    private void JudgeModelToChange()
    {
        // Offline mode sets normalRun's plain flag; every other operation model sets the exam flag
        // instead.
        if (ListenerFrameComponent.Instance.modelSelect.GetOperationModel() == OperationModel.Offline)
            ListenerFrameComponent.Instance.normalRun.ChangeBoolStateToTrue();
        //步骤决定记录器进度在哪里
        else ListenerFrameComponent.Instance.normalRun.ChangeExamBoolStateToTrue();
    }

    #region 气瓶阀时素 chapter

    /// <summary>
    /// Plays the opening scene: one worker walks to the cylinders while a second one collapses and
    /// is swapped for another model.
    /// </summary>
    public IEnumerator Step1()
    {
        DisplayEntity("init", true, "char_yd_wczg");
        DisplayEntity("init", true, "char_yd_wczg (4)");
        GetEntity<Animation>("char_yd_wczg (4)").Play("idle");


        DisplayEntity("init", true, "jxfaq_effect");

        // The delays are chained by hand: the 1.8-second move started at 3 ends at 4.8, when 2.1.1
        // turns the character; the 3.5-second move from 4.9 ends at 8.4, when 2.1.3 switches to
        // idle. Changing one duration means shifting the later delays.
        AddTask("tx5_Show", 3f, 1, null, null, delegate
        {
            DisplayEntity("init", true, "tx5");
            GetEntity<Animation>("char_yd_wczg").Play("run");
            GetEntity<Transform>("char_yd_wczg").DOLocalMove(new Vector3(0, -3.024448f, 2.33f), 1.8f);
        });
        //这里是走到气瓶旁 2.1
        AddTask("2.1.1", 4.8f, 1, null, null, delegate
        {
            // A near-zero duration makes the rotation a snap while still going through DOTween.
            GetEntity<Transform>("char_yd_wczg").DOLocalRotate(new Vector3(0, -90, 0), 0.000000003f,
                RotateMode.Fast);
        });
        AddTask("2.1.2", 4.9f, 1, null, null,
            delegate { GetEntity<Transform>("char_yd_wczg").DOLocalMove(new Vector3(-11.88f, -3.024448f, 2.33f),3.5f).OnComplete( () => { });});
        
        AddTask("2.1.3", 8.4f, 1, null, null, delegate
        {
            GetEntity<Animation>("char_yd_wczg").Play("idle");
            GetEntity<Transform>("char_yd_wczg").DOLocalRotate(Vector3.zero, 0.000000003f,
                RotateMode.Fast);
        });
        
        AddTask("wczg_hundao", 8.5f, 1, null, null, delegate
        {
            GetEntity<Animation>("char_yd_wczg (4)").Play("hundao");
        });
        // About one second after the hundao clip starts, the collapsing character is hidden and
        // replaced by k4_char_yd before the next panel opens.
        AddTask("wczg_lose", 9.52f, 1, null, null, delegate
        {
            DisplayEntity(false, "char_yd_wczg (4)");
            DisplayEntity("init", true, "k4_char_yd");
            ListenerFrameComponent.Instance.normalRun.Show_3();
        });
        // Added after the 2.1 tasks but due at 6, so it runs before 2.1.2 finishes; the order of
        // AddTask calls does not set the order the tasks fire in.
        AddTask("tx6_Show", 6f, 1, null, null, delegate
        {
            DisplayEntity("init", true, "tx6");
            JudgeModelToChange();
        });
        yield return null;
    } //步骤1 接受任务

    public IEnumerator Step2()
    {
        // Deletes, by name, all seven tasks Step1 added.
        DeleteTask("2.1.1");
        DeleteTask("2.1.2");
        DeleteTask("2.1.3");
        DeleteTask("wczg_hundao");
        DeleteTask("wczg_lose");
        DeleteTask("tx5_Show");
        DeleteTask("tx6_Show");

        ListenerFrameComponent.Instance.normalRun.Show_32();


        yield return null;
    } //步骤二 确认气瓶阀状态

    #endregion


    #region 换乙炔瓶 chapter

    public IEnumerator Step3()
    {
        DisplayEntity(false, "char_yd_wczg");
        // Copies the world position of the hidden character so the replacement worker stands where
        // the first one stopped; hiding the character first does not change its transform.
        GetEntity<Transform>("worker_normal_wc").position = GetEntity<Transform>("char_yd_wczg").position;
        DisplayEntity("init", true, "worker_normal_wc");
        GetEntity<Animation>("worker_normal_wc").Play("hxq_idle");
        ListenerFrameComponent.Instance.normalRun.Show_5();

        JudgeModelToChange();


        yield return null;
    } //步骤三 放下不正确气瓶

    public IEnumerator Step4()
    {
        // Step4 follows Step6 in the queue, so Step6's tasks are deleted here.
        DeleteTask("2.7.0");
        DeleteTask("2.7.01");
        DeleteTask("2.7.1");
        DeleteTask("2.7.2");
        DeleteTask("2.7.3");

        // Carries the cylinder cart along a scripted path and then hands off to the k4_danjiaAchar
        // model.
        DisplayEntity("init", true, "danjia_a");
        DisplayEntity("init", true, "cs");

        Transform startTrans = GetEntity<Transform>("cs");
        Vector3 startPos = startTrans.position;
        AddTask("2.5.1", 1f, 1, null, null, delegate { DisplayEntity(false, "k4_char_yd"); });

        AddTask("2.5.101", 1.1f, 1, null, null, delegate { DisplayEntity("init", true, "man_grp"); });

        // Path timing: turn at 2, a 1.5-second move from 2.3 ending at 3.8, turn at 3.8, a
        // 5-second move from 4.1 ending at 9.1, turn at 9.1, a 2-second move from 9.4 ending at
        // 11.4, then idle at 11.4.
        AddTask("2.5.2", 2f, 1, null, null, delegate
        {
            GetEntity<Animation>("danjia_a").Play("run");
            GetEntity<Transform>("danjia_a").DOLocalRotate(new Vector3(0, 180, 0), 0.000000003f,
                RotateMode.Fast);
        });
        AddTask("2.5.3", 2.3f, 1, null, null,
            delegate
            {
                GetEntity<Transform>("danjia_a").DOLocalMove(new Vector3(-15.409f, -2.979f , -1.4f), 1.5f);
            });
        AddTask("2.5.4", 3.8f, 1, null, null, delegate
        {
            GetEntity<Transform>("danjia_a").DOLocalRotate(new Vector3(0, 90, 0), 0.000000003f,
                RotateMode.Fast);
        });

        AddTask("2.5.5", 4.1f, 1, null, null,
            delegate
            {
                GetEntity<Transform>("danjia_a").DOLocalMove(new Vector3(6.963f, -2.979f , -1.4f), 5f).SetEase(Ease.Linear);
            });

        AddTask("2.5.6", 9.1f, 1, null, null, delegate
        {
            GetEntity<Transform>("danjia_a").DOLocalRotate(new Vector3(0, 180, 0), 0.000000003f,
                RotateMode.Fast);
        });


        AddTask("2.5.7", 9.4f, 1, null, null,
            delegate
            {
                GetEntity<Transform>("danjia_a").DOLocalMove(new Vector3(6.963f, -2.979f , -7.25f), 2f);
            });
        AddTask("2.5.8", 11.4f, 1, null, null,
            delegate
            {
                GetEntity<Animation>("danjia_a").Play("idle");
                DisplayEntity(false, "cs");
            });
        AddTask("2.5.9", 11.9f, 1, null, null, delegate
        {
            DisplayEntity(false, "cs");
            DisplayEntity(false, "man_grp");
            DisplayEntity(false, "danjia");
        });

        AddTask("2.5.10", 12.1f, 1, null, null,
            delegate { DisplayEntity("init", true, "k4_danjiaAchar"); });

        AddTask("2.5.11", 13.5f, 1, null, null,
            delegate { DisplayEntity(false, "danjia_a"); });
        // Last task of the step; the panel change and flag update come after the cart sequence,
        // about 14 seconds in.
        AddTask("2.5.12", 14f, 1, null, null, delegate
        {
            ListenerFrameComponent.Instance.normalRun.Show_6();
            JudgeModelToChange();
        });


        yield return null;
    } //步骤四 拿乙炔瓶

    public IEnumerator Step5()
    {
        // Deletes all thirteen task names Step4 added, including the out-of-sequence 2.5.101.
        DeleteTask("2.5.1");
        DeleteTask("2.5.101");
        DeleteTask("2.5.2");
        DeleteTask("2.5.3");
        DeleteTask("2.5.4");
        DeleteTask("2.5.5");
        DeleteTask("2.5.6");
        DeleteTask("2.5.7");
        DeleteTask("2.5.8");
        DeleteTask("2.5.9");
        DeleteTask("2.5.10");
        DeleteTask("2.5.11");
        DeleteTask("2.5.12");
        ListenerFrameComponent.Instance.normalRun.Show_61();

        yield return null;
    } //步骤五 拿取灭火器

    #endregion

    #region 着火 chapter

    public IEnumerator Step6()
    {
        // The almost-zero delay runs the choice right after the step starts: InKind mode shows
        // miehuoqi, and every other mode shows miehuoqi0.3.
        AddTask("2.7.0", 0.0005f, 1, null, null, delegate
        {
            if (ListenerFrameComponent.Instance.modelSelect.GetOperationModel() ==
                OperationModel.InKind)
            {
                DisplayEntity("init", true, "miehuoqi");
                DisplayEntity(false, "miehuoqi0.3");
            }
            else
            {
                DisplayEntity(false, "miehuoqi");
                DisplayEntity("init", true, "miehuoqi0.3");
            }
        });


        // Swaps the standing worker for the extinguishing model before its miehuo clip starts at
        // 1.5.
        AddTask("2.7.01", 0.1f, 1, null, null, delegate
        {
            DisplayEntity(false, "worker_normal_wc");
            DisplayEntity("init", true, "worker_miehuo_a&b");
        });
       
        AddTask("2.7.1", 1.5f, 1, null, null,
            delegate { GetEntity<Animation>("worker_miehuo_a&b").Play("miehuo"); });
       
        AddTask("2.7.2", 6.5f, 1, null, null, delegate {  });
        // Opens the next panel at 6.7, after the extinguishing clip has been running for 5.2
        // seconds.
        AddTask("2.7.3", 6.7f, 1, null, null, delegate { ListenerFrameComponent.Instance.normalRun.Show_7(); JudgeModelToChange(); });

        yield return null;
    } //步骤六 灭火出灭火器灰尘

    [AddListenerEvent]
    public void CloseHint()
    {
        DisplayEntity(false, "HintText");
    }

    [AddListenerEvent]
    public void ShowTextContent(string content, Color col)
    {
        DisplayEntity("init", true, "HintText");
        GetEntity<Text>("HintText").text = content;
        GetEntity<Text>("HintText").color = col;
    }


    public IEnumerator Step7()
    {
        DeleteTask("2.7.0");
        DeleteTask("2.7.01");
        DeleteTask("2.7.1");
        DeleteTask("2.7.2");
        DeleteTask("2.7.3");

        JudgeModelToChange();
        yield return null;
    } //步骤七 增大单甲复合限制范围ui交互

    [AddListenerEvent]
    public void Step7_3D()
    {
        DisplayEntity(false, "worker_miehuo_a&b");
        DisplayEntity("init", true, "worker_normal_wc");

        AddTask("2.8.1", 0.1f, 1, null, null, delegate
        {
            DisplayEntity("init", true, "worker_normal_wc");
            GetEntity<Animation>("worker_normal_wc").Play("hxq_run");
            GetEntity<Transform>("worker_normal_wc").DOLocalRotate(new Vector3(0, 90f, 0), 0.000000003f,
                RotateMode.Fast);
        });
        // Runs at the same delay as 2.8.1, so the rotation and the 2.6-second move start together.
        AddTask("2.8.2", 0.1f, 1, null, null, delegate
        {
            GetEntity<Transform>("worker_normal_wc").DOLocalMove(new Vector3(0, -3.024448f, 2.33f), 2.6f);
        });
        AddTask("2.8.3", 2.5f, 1, null, null, delegate
        {
            GetEntity<Transform>("worker_normal_wc").DOLocalRotate(new Vector3(0, 180, 0), 0.000000000003f,
                RotateMode.Fast);
        });
        // The OnComplete switch to hxq_idle lands about 5.1, just before 2.8.5 hides the worker at
        // 5.2.
        AddTask("2.8.4", 2.5f, 1, null, null, delegate
        {
            GetEntity<Transform>("worker_normal_wc").DOLocalMove(new Vector3(0, -3.024448f, -3.76f), 2.6f)
                .SetEase(Ease.OutSine).OnComplete(delegate
                {
                    GetEntity<Animation>("worker_normal_wc").Play("hxq_idle");
                });
        });
        AddTask("2.8.5", 5.2f, 1, null, null, delegate
        {
            DisplayEntity(false, "worker_normal_wc");
            ListenerFrameComponent.Instance.normalRun.Show_8();
        });
        AddTask("2.8.6", 6.3f, 1, null, null, delegate { });
    }

    /// <summary>
    /// Deletes the 2.8 tasks from Step7_3D, starts the flashing alarm light and shows the red
    /// emergency hint.
    /// </summary>
    public IEnumerator Step8()
    {
        DeleteTask("2.8.1");
        DeleteTask("2.8.2");
        DeleteTask("2.8.3");
        DeleteTask("2.8.4");
        DeleteTask("2.8.5");
        DeleteTask("2.8.6");
        // The handle is kept so Step21 can stop this otherwise endless coroutine.
        flickerCoroutine = StartCoroutine(FlickerSpotLight());
        ListenerFrameComponent.Instance.normalRun.Show_81();
        ShowTextContent("启动车间生产安全应急预案", Color.red);

        // Show_81 and Show_9 are both called in the same frame, Show_81 first.
        ListenerFrameComponent.Instance.normalRun.Show_9();
        JudgeModelToChange();

        yield return null;
    } //步骤八 确认气瓶状态

    IEnumerator FlickerSpotLight()
    {
        GetEntity<Light>("SpotLight111").enabled = true;
        while (true)
        {
            GetEntity<Light>("SpotLight111").color = Color.red;
            yield return new WaitForSeconds(0.5f);
            GetEntity<Light>("SpotLight111").color = Color.white;
            yield return new WaitForSeconds(0.5f);
        }
    }

    [AddListenerEvent]
    public void HIdeSpot()
    {
        GetEntity<Light>("SpotLight111").enabled = false;
    }

    [AddListenerEvent]
    public void HideHint()
    {
        DisplayEntity(false,"HintText");
    }
    public IEnumerator Step9()
    {
        ListenerFrameComponent.Instance.normalRun.Show_10();

        yield return null;
    } //步骤九 疏散身边人员

    /// <summary>
    /// Shows the evacuating characters and starts their movement clips at once; after 10.5 seconds
    /// they go idle, and 0.2 seconds later they are hidden.
    /// </summary>
    public IEnumerator Step10()
    {
        DisplayEntity("init", true, "char_yd_aqy");
        DisplayEntity("init", true, "worker_spry");

        DisplayEntity("init", true, "char_yd_wczg (2)");
        DisplayEntity("init", true, "char_yd_wczg (3)");

        GetEntity<Animation>("man11").Play("man1Move");
        GetEntity<Animation>("char_yd_wczg (3)").Play("run");
        GetEntity<Animation>("man22").Play("man2Move");
        GetEntity<Animation>("char_yd_wczg (2)").Play("run");
        GetEntity<Animation>("man33").Play("man3Move");
        GetEntity<Animation>("char_yd_aqy").Play("run");
        GetEntity<Animation>("man44").Play("man4Move");
        GetEntity<Animation>("worker_spry").Play("run");
        AddTask("2.11.1", 10.5f, 1, null, null, delegate
        {
            // Replays the same man*Move clips while the characters switch to idle.
            GetEntity<Animation>("man11").Play("man1Move");
            GetEntity<Animation>("char_yd_wczg (3)").Play("idle");
            GetEntity<Animation>("man22").Play("man2Move");
            GetEntity<Animation>("char_yd_wczg (2)").Play("idle");
            GetEntity<Animation>("man33").Play("man3Move");
            GetEntity<Animation>("char_yd_aqy").Play("idle");
            GetEntity<Animation>("man44").Play("man4Move");
            GetEntity<Animation>("worker_spry").Play("idle");
            ListenerFrameComponent.Instance.normalRun.Show_12();
        });
        AddTask("2.11.2", 10.7f, 1, null, null, delegate
        {
            DisplayEntity(false, "char_yd_wczg (3)");
            DisplayEntity(false, "char_yd_wczg (2)");
            DisplayEntity(false, "char_yd_aqy");
            DisplayEntity(false, "worker_spry");

            JudgeModelToChange();
        });

        yield return null;
    } //步骤十 聚集人员宣布事件

    /// <summary>
    /// Deletes Step10's tasks, then plays k4_char_aqy's a1 clip from 1s and shows cq_lf_zksqc_jjx
    /// at 7.21, hiding the character 0.3 seconds later.
    /// </summary>
    public IEnumerator Step11()
    {
        DeleteTask("2.11.1");
        DeleteTask("2.11.2");

        DisplayEntity("init", true, "k4_char_aqy");
        AddTask("2.12.1",1f,1,null,null,delegate {GetEntity<Animation>("k4_char_aqy").Play("a1");} );
        AddTask("2.12.2", 7.21f, 1, null, null, delegate
        {
            DisplayEntity("init", true, "cq_lf_zksqc_jjx");
        });
        AddTask("2.12.3", 7.51f, 1, null, null, delegate
        {
            DisplayEntity(false, "k4_char_aqy");
            JudgeModelToChange();


            ListenerFrameComponent.Instance.normalRun.Show_13();
        });


        yield return null;
    } //步骤十一 去管控车间内队长

    /// <summary>
    /// Steps 12 to 14 share a pattern: show a panel at once, show its second part after 2.5
    /// seconds, and let the next step delete that one pending task.
    /// </summary>
    public IEnumerator Step12()
    {
        DeleteTask("2.12.1");
        DeleteTask("2.12.2");
        DeleteTask("2.12.3");

        ListenerFrameComponent.Instance.normalRun.Show_13_1();
        AddTask("2.13.1", 2.5f, 1, null, null, delegate
        {
            ListenerFrameComponent.Instance.normalRun.Show_13_2();
        });

        yield return null;
    }

    public IEnumerator Step13()
    {
        DeleteTask("2.13.1");

        ListenerFrameComponent.Instance.normalRun.Show_14();
        AddTask("2.14.1", 2.5f, 1, null, null, delegate
        {
            ListenerFrameComponent.Instance.normalRun.Show_14_2();
        });

        yield return null;
    }

    public IEnumerator Step14()
    {
        DeleteTask("2.14.1");
        ListenerFrameComponent.Instance.normalRun.Show_15();
        AddTask("2.15.1", 2.5f, 1, null, null, delegate
        {
            ListenerFrameComponent.Instance.normalRun.Show_15_2();
        });

        yield return null;
    }
    public IEnumerator Step15()
    {
        DeleteTask("2.15.1");


        ListenerFrameComponent.Instance.normalRun.Show_16();


        yield return null;
    }


    [AddListenerEvent]
    public void Step_16To3D()
    {
        DisplayEntity("init", true, "k4_jhc_ain");
        GetEntity<Animation>("k4_jhc_ain").Play("a1");
        AddTask("2.17.1", 10.13f, 1, null, null, delegate
        {
            DisplayEntity("init", true, "k4_jhc");
            DisplayEntity(false, "k4_jhc_ain");
        });

        AddTask("2.17.2", 11.13f, 1, null, null, delegate
        {
            DisplayEntity(false, "k4_danjiaAchar");
            DisplayEntity(false, "k4_jhc");
            DisplayEntity("init", true, "k4_jhc_ain");
            GetEntity<Animation>("k4_jhc_ain").Play("a2");
        });
        AddTask("2.17.3", 11.14f, 1, null, null, delegate { });
        AddTask("2.17.4", 19.21f, 1, null, null, delegate
        {
            DisplayEntity(false, "k4_jhc_ain");
            JudgeModelToChange();

            ListenerFrameComponent.Instance.normalRun.Show_17();
        });
    }

    public IEnumerator Step16()
    {
        // Clears the four 2.17 names before Step_16To3D adds them again, since the same sequence
        // can also have been started through the listener event.
        DeleteTask("2.17.1");
        DeleteTask("2.17.2");
        DeleteTask("2.17.3");
        DeleteTask("2.17.4");
        Step_16To3D();

        yield return null;
    }

    /// <summary>
    /// Deletes the same four 2.17 tasks so none of the sequence fires during the next panel.
    /// </summary>
    public IEnumerator Step17()
    {
        DeleteTask("2.17.1");
        DeleteTask("2.17.2");
        DeleteTask("2.17.3");
        DeleteTask("2.17.4");
        ListenerFrameComponent.Instance.normalRun.Show_18();
        yield return null;
    }

    public IEnumerator Step18()
    {
        // The blue stop message stays up for six seconds before 2.19.1 hides it and opens the next
        // panel.
        ShowTextContent("装置紧急停车中......", Color.blue);

        AddTask("2.19.1", 6f, 1, null, null, delegate
        {
            DisplayEntity(false, "HintText");
            ListenerFrameComponent.Instance.normalRun.Show_19();
            JudgeModelToChange();
        });

        yield return null;
    }

    public IEnumerator Step19()
    {
        DeleteTask("2.19.1");

        ListenerFrameComponent.Instance.normalRun.Show_20();


        yield return null;
    }

    public IEnumerator Step20()
    {
        Step_20To3D();
        yield return null;
    } //到厂区事件

    /// <summary>
    /// Plays the fire-crew arrival and extinguishing sequence, ending about 22.6 seconds in with
    /// the next panel and a flag update.
    /// </summary>
    private void Step_20To3D()
    {
        DisplayEntity("init", true, "k4_xfc_ain");
        GetEntity<Animation>("k4_xfc_ain").Play("a1");

        AddTask("2.21.1", 9.11f, 1, null, null, delegate { DisplayEntity(false, "k4_xfc_ain"); });
        AddTask("2.21.2", 9.12f, 1, null, null, delegate
        {
            DisplayEntity("init", true, "k4_xfc");

            DisplayEntity("init", true, "k4_xfc_zt");
        });
        AddTask("2.21.3", 10.12f, 1, null, null, delegate
        {
            DisplayEntity("init", true, "k4_xfsd_a");
        });
        AddTask("2.21.4", 11.12f, 1, null, null, delegate
        {
            DisplayEntity("init", true, "k4_xfsd_a");
            GetEntity<Animation>("k4_xfsd_a").Play("a1");
            DisplayEntity("init", true, "k4_xfsd_a1");
            DisplayEntity("init", true, "xfsd_a_sq");
            // Unlike Step6, which tests for InKind, this branch tests for Offline: Offline shows
            // tx30.3, and other modes show tx3.
            if (ListenerFrameComponent.Instance.modelSelect.GetOperationModel() == OperationModel.Offline)
            {
                DisplayEntity("init", true, "tx30.3");
                DisplayEntity(false, "tx3");
            }
            else
            {
                DisplayEntity(false, "tx30.3");
                DisplayEntity("init", true, "tx3");
            }

            ShowTextContent("火灾扑灭中....", Color.blue);
        });

        // Hides the entities named 6 down to 2 one after another, about 0.75 seconds apart, then
        // Point light at 15.62.
        AddTask("2.21.5", 11.87f, 1, null, null, delegate { DisplayEntity(false, "6"); });
        AddTask("2.21.6", 12.62f, 1, null, null, delegate { DisplayEntity(false, "5"); });
        AddTask("2.21.7", 13.37f, 1, null, null, delegate { DisplayEntity(false, "4"); });
        AddTask("2.21.8", 14.18f, 1, null, null, delegate { DisplayEntity(false, "3"); });
        AddTask("2.21.9", 15.25f, 1, null, null, delegate { DisplayEntity(false, "2"); });
        AddTask("2.21.10", 15.62f, 1, null, null, delegate { DisplayEntity(false, "Point light"); });
        AddTask("2.21.11", 16.37f, 1, null, null, delegate { });
        AddTask("2.21.12", 17.12f, 1, null, null, delegate { DisplayEntity(false, "tx3_z"); });
        AddTask("2.21.13", 17.87f, 1, null, null, delegate { });
        // Replaces the blue in-progress text shown at 11.12 with the success message.
        AddTask("2.21.14", 18.62f, 1, null, null, delegate
        {
            //灭火成功，气体
            ShowTextContent("灭火成功、环境气体检测合格", Color.blue);
        });
        AddTask("2.21.15", 21.62f, 1, null, null, delegate
        {
            DisplayEntity(false, "tx3");
            GetEntity<Animation>("k4_xfsd_a").Stop("a1");
        });
        AddTask("2.21.16", 22.62f, 1, null, null, delegate
        {
            DisplayEntity(false, "k4_xfsd_a");
            JudgeModelToChange();


            ListenerFrameComponent.Instance.normalRun.Show_21();
        });
    }

    /// <summary>
    /// Deletes all sixteen 2.21 tasks, ends the alarm and plays the fire truck's a2 clip before the
    /// next panel.
    /// </summary>
    public IEnumerator Step21()
    {
        DeleteTask("2.21.1");
        DeleteTask("2.21.2");
        DeleteTask("2.21.3");
        DeleteTask("2.21.4");
        DeleteTask("2.21.5");
        DeleteTask("2.21.6");
        DeleteTask("2.21.7");
        DeleteTask("2.21.8");
        DeleteTask("2.21.9");
        DeleteTask("2.21.10");
        DeleteTask("2.21.11");
        DeleteTask("2.21.12");
        DeleteTask("2.21.13");
        DeleteTask("2.21.14");
        DeleteTask("2.21.15");
        DeleteTask("2.21.16");

        
        DisplayEntity(false, "SpotLight111");

        ShowTextContent("解除车间生产安全应急预案", Color.blue);

        // flickerCoroutine is set only by Step8, so this stop relies on Step8 having run earlier
        // in the queue.
        StopCoroutine(flickerCoroutine);

        ListenerFrameComponent.Instance.normalRun.Show_20_1();

        // At 1 the k4_xfc_zt model is swapped for the k4_xfc_ain model, whose a2 clip starts half
        // a second later; the panel and flag change wait until 7.53.
        AddTask("2.22.1", 1f, 1, null, null, delegate
        {
            DisplayEntity(false, "k4_xfc_zt");
            DisplayEntity("init", true, "k4_xfc_ain");
        });
        AddTask("2.22.2", 1.5f, 1, null, null, delegate
        {
            GetEntity<Animation>("k4_xfc_ain").Play("a2");
        });
        AddTask("2.22.3", 7.53f, 1, null, null, delegate
        {
            ListenerFrameComponent.Instance.normalRun.Show_22();
            JudgeModelToChange();
        });


        yield return null;
    } //解除车间安全应急预案

    /// <summary>
    /// Final queued step: deletes Step21's tasks and hides the hint text before opening the last
    /// panel.
    /// </summary>
    public IEnumerator Step22()
    {
        DeleteTask("2.22.1");
        DeleteTask("2.22.2");
        DeleteTask("2.22.3");
        CloseHint();
        ListenerFrameComponent.Instance.normalRun.Show_23();


        yield return null;
    }

    #endregion


    #region 解除此次应急预案 chapter

    #endregion
}
