/*
 * Runs the main AR viewing screen. When a card is recognized, Found either loads a 3D animal or
 * starts one of that animal's feature views: feeding, picture pages, size comparison or growth
 * pages. A feature card is accepted only if the current animal type offers that feature. The
 * animal is drawn by a model camera into a render texture that the UI shows. Loading an animal
 * chains narration clips through Timing events in the "3DAnimForTV" group and ends in oKEvent,
 * which starts repeating idle voice prompts. Update runs the per-frame delegates and plays an idle
 * action after 12 quiet seconds, while resetFunc tears down the current feature and resetModel the
 * whole animal.
 */
using System.Collections;
using System.Collections.Generic;
using EasyAR;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UnityEngine.EventSystems;
using UnityEngine.Animations;

public class MainPanel:MonoBehaviour
{
    private GameObject _bg;
    private GameObject _model;
    private Camera _modelCamera;
    private GameObject _modelPanel;
    private GameObject _guidPanel;

    private GameObject _animalModel;
    private GameObject _foodModel;

    private TextureInfo _textureInfo;
    private GrowUpForm _growUpForm;

    /// <summary>
    /// Filled the first time the picture or growth card is used for the current animal. resetModel
    /// sets both lists back to null, so the next animal loads its own pages.
    /// </summary>
    private List<Texture> _textureInfoList;
    private List<Texture> _growUpFormList;

    
    /// <summary>
    /// Comparison figure that compare_Scale places next to the animal. resetFunc and
    /// OnApplicationPause destroy it and unload its bundle.
    /// </summary>
    private GameObject _scaleMen;
    /// <summary>
    /// Set by animModel to the current animal's introduction clip. oKEvent replays it, so the OK
    /// button repeats the introduction.
    /// </summary>
    private string _introduceClipPath = string.Empty;

    /// <summary>
    /// setMenu compares against this before animModel updates it, so the feature menu and
    /// _funcTypeDic are rebuilt only when the animal type changes.
    /// </summary>
    private AnimalType _currAnimalType;
    private string _currAnimalBookCode = string.Empty;
    /// <summary>
    /// Type of the last accepted feature card. Found calls resetFunc only when a feature card of a
    /// different type arrives.
    /// </summary>
    private CardTypes _currCardType;

    /// <summary>
    /// Path of the background now shown. setAnimBG skips loading when the new path matches, and
    /// OnApplicationPause empties it so the next animal's background is loaded again.
    /// </summary>
    private string _currBgPath;

    private GameObject _introducePanel;

    /// <summary>
    /// Feeding sequence for the current food, built by foodEats. It is also run from the idle
    /// action's completion in Update, and through _overAgain when an animation was playing as the
    /// food arrived.
    /// </summary>
    private Action _foodEatEvent;
    /// <summary>
    /// When set, the eat and noteat completion callbacks call it instead of doing their own
    /// cleanup. This lets a food swapped in mid-animation start its feeding once the old animation
    /// ends.
    /// </summary>
    private Action _overAgain;

    /// <summary>
    /// Per-frame action set while the Left or Right button is held. Update runs it only when
    /// GameManager.Instance.isShowUIBtn is true.
    /// </summary>
    private Action _updateEvent;
    private float _noTouchTimer = 3f;

    /// <summary>
    /// Animation controller added to the loaded animal. _animTimer holds the last time the animal
    /// was busy, and Update plays the idle action 12 s after it. _guidTimer is refreshed on every
    /// input and while any feature, guide or narration runs.
    /// </summary>
    private AnimalModel _anim;
    private float _animTimer;
    private float _guidTimer;


    /// <summary>
    /// Number of times the timed check in oKEvent has shown the feature-card guide. The check is
    /// scheduled only while this is below 3.
    /// </summary>
    private int _showNum = 0; 
    /// <summary>
    /// True while the picture or growth pages are open. The Left and Right buttons then turn one
    /// page on release instead of rotating the animal while held.
    /// </summary>
    private bool _isPageNext = false;
    /// <summary>
    /// Each feature flag stops its feature from restarting while it runs. In Update, each one also
    /// holds the guide timer.
    /// </summary>
    private bool _isFoodEats = false;
    private bool _isTextureInfo = false;
    private bool _isScale = false;
    private bool _isGrowUpForm = false;

    /// <summary>
    /// animModel clears it and any button or feature card sets it. The timed guide in oKEvent
    /// therefore appears only if nothing was used after the animal loaded.
    /// </summary>
    private bool _isFirstShowFunc = false;
    /// <summary>
    /// _isIntroduceOver is true while the introduction clip plays and false once it ends.
    /// _bIntroduceOver is the reverse and gates addNoTouchTips.
    /// </summary>
    private bool _isIntroduceOver = false;
    private bool _bIntroduceOver = false;

    /// <summary>
    /// Bundle prefix for the food models and comparison figures, kept apart from the per-animal
    /// book code.
    /// </summary>
    private string _foodBookCode = "2200000000001";

    /// <summary>
    /// Name of the last recognized card of any kind. It is set even when Found rejects the card,
    /// and oKEvent and resetFunc compare it with the loaded animal.
    /// </summary>
    private string _cardName = string.Empty;
    private string _animalModelName = string.Empty;
    private string _foodModelName = string.Empty;

    /// <summary>
    /// Menu item clones keyed by feature type. initMenu fills it and showMenuItem animates the
    /// entries.
    /// </summary>
    private Dictionary<CardTypes,Transform> _funcTranList = new Dictionary<CardTypes, Transform>();
    /// <summary>
    /// Features offered by the current animal type, replaced by setMenu and initMenu. It starts
    /// empty, so Found rejects every feature card until an animal has been loaded.
    /// </summary>
    private Dictionary<CardTypes,bool> _funcTypeDic = new Dictionary<CardTypes, bool>();
    /// <summary>
    /// Once-only guards for showMenuItem and initMenu. OnApplicationPause clears _isShowMenu so the
    /// opening animation can run again.
    /// </summary>
    private bool _isShowMenu;
    private bool _isInitMenu; 
    /// <summary>
    /// Set when an idle voice prompt starts. While true, Update keeps refreshing the guide timer.
    /// </summary>
    private bool _isPlayingAutoGuide;

    /// <summary>
    /// Scale applied to each menu item after SetNativeSize.
    /// </summary>
    private float _menuScale = 1.7f;
    /// <summary>
    /// Menu opening animation run by Update every frame. It sets itself to null when finished.
    /// </summary>
    private Action _showMenu;
    
    private Action _switchMenu;

    /// <summary>
    /// Common background cached by InitMain and put back by OnApplicationPause.
    /// </summary>
    private Texture _bgTexture;

    /// <summary>
    /// Count of refused foods since the last resetFunc. From the fourth one on, foodEatWrong shows
    /// a hint.
    /// </summary>
    private int _eatWrong = 0;

    /// <summary>
    /// Hint image that foodEatWrong looks up on first use.
    /// </summary>
    private Image _food;
    
    private void Awake()
    {
        // Children are found by name. If one is missing, Find returns null and the member access
        // on that line throws.
        _bg = transform.Find("BG").gameObject;
        _model = transform.Find("Model").gameObject;

        _modelCamera = _model.transform.Find("ModelCamera").GetComponent<Camera>();

        _modelPanel = transform.Find("ModelPanel").gameObject;

        _guidPanel = transform.Find("GuidPanel").gameObject;

        _textureInfo = _modelPanel.transform.Find("TextureInfoPanel").GetComponent<TextureInfo>();
        _growUpForm = _modelPanel.transform.Find("GrowUpFormPanel").GetComponent<GrowUpForm>();


        // Both panels start hidden. ModelPanel appears with the first animal card, and GuidPanel
        // only through guidInfo.
        _modelPanel.SetActive(false);
        _guidPanel.SetActive(false);
        


        // The texture takes its size from UIManager.Instance.CS.referenceResolution, truncated to
        // whole pixels, with a 24-bit depth buffer; for example 1920 by 1080 gives a 1920 by 1080
        // texture. ModelPanel's RawImage shows what ModelCamera renders, so the 3D animal appears
        // inside the UI.
        RenderTexture rt = new RenderTexture((int)UIManager.Instance.CS.referenceResolution.x, (int)UIManager.Instance.CS.referenceResolution.y, 24);
        _modelCamera.targetTexture = rt;

        _modelPanel.GetComponent<RawImage>().texture = rt;

        addListenerUIBtn(GameManager.Instance.isShowUIBtn);
    }

    /// <summary>
    /// Loads the shared background and keeps it for OnApplicationPause without showing it.
    /// </summary>
    public void InitMain()
    {
        StartCoroutine(loadBgTexture(ResourceManager.Instance.CommonBookCode + "/Texture/BG/bg.png",(Texture texture)=>{
            _bgTexture = texture;
        }));
    }

    /// <summary>
    /// Wires the on-screen Left, Right and OK buttons. When isShow is false it returns before
    /// touching Btns, which keeps whatever active state it has in the scene.
    /// </summary>
    private void addListenerUIBtn(bool isShow)
    {
        if(isShow)
        {
            transform.Find("Btns").gameObject.SetActive(isShow);
        }
        else
        {
            return;
        }
        // Left and Right each have two modes. Outside page mode, pressing sets _updateEvent so
        // Update rotates the animal every frame until release clears it. While _isPageNext is
        // true, pressing does nothing and releasing turns one page.
        EventTriggerListener.Get(transform.Find("Btns/Left").gameObject).onDown = (go)=>{
            
            Log.Debug("is OnDownLeft ");

            _isFirstShowFunc = true;

            if(_isPageNext)
            {
                return;
            }
            
            _updateEvent = ()=>{
                _guidTimer = Time.time;
                leftEvent(false);
            };

        };

        EventTriggerListener.Get(transform.Find("Btns/Left").gameObject).onUp = (go)=>{

            Log.Debug("is OnUpLeft ");
            _guidTimer = Time.time;
            _updateEvent = null;
            if(_isPageNext)
            {
                leftEvent(false);
                return;
            }
                    
        };
        EventTriggerListener.Get(transform.Find("Btns/Right").gameObject).onDown = (go)=>{
            
            Log.Debug("is OnDownRight ");

            _isFirstShowFunc = true;
                    
            if(_isPageNext)
            {
                return;
            }
                        
            _updateEvent = ()=>{
                _guidTimer = Time.time;
                rightEvent(false);
            };
                        
        };
        EventTriggerListener.Get(transform.Find("Btns/Right").gameObject).onUp = (go)=>{
            
            Log.Debug("is OnUpRight ");
            _guidTimer = Time.time;
            _updateEvent = null;
            if(_isPageNext)
            {
                rightEvent(false);
                
                return;
            }

        };
        // OK acts on release and replays the introduction as a button press, so no guide check is
        // scheduled after it.
        EventTriggerListener.Get(transform.Find("Btns/OK").gameObject).onUp = (go)=>{
            
            Log.Debug("is OnClick Ok");

            _isFirstShowFunc = true;
            
            oKEvent(true);
            
        };
    }

    private void Start()
    {
        // Background music comes from the common book bundle, and onDestroy unloads the same path.
        ResourceManager.Instance.Load(ResourceManager.Instance.CommonBookCode + "/audio/bg/bgsound", (AssetBundle clip)=>{

            AudioManager.Instance.PlayAudio(clip.LoadAsset<AudioClip>("bgsound"),SoundType.PlayBg);
        });

        // Tilts the model camera 25 degrees about X.
        _modelCamera.transform.localRotation = Quaternion.Euler(25,0,0);
    }
    
    private void Update()
    {
        // Held-button rotation runs only while the on-screen buttons are in use.
        if(GameManager.Instance.isShowUIBtn)
        {
            if(_updateEvent != null)
            {
                _updateEvent();
            }
        }

        if(_showMenu != null)
        {
            _showMenu();
        }
        
        if(_switchMenu != null)
        {
            _switchMenu();
        }

        // Idle action: 12 s after the animal was last busy, "action" plays. If a food card arrived
        // during it, its completion runs _foodEatEvent, which is how feeding starts after a food
        // shown mid-action.
        if(Time.time - _animTimer >= 12 && _animalModel != null && _anim != null && !_anim.AnimIsPlaying)
        {

            _anim.PlayAnim("action",()=>{
                if(_isFoodEats)
                {
                    _foodEatEvent();
                }
            });
        }

        // Any running narration, feature, guide panel or idle prompt keeps refreshing _guidTimer.
        if(_isFoodEats == true || _isTextureInfo == true || _isGrowUpForm == true || _isIntroduceOver == true || _guidPanel.activeSelf == true || _isPlayingAutoGuide == true)
        {
            _guidTimer = Time.time;
        }
        
        // While any animation plays, _animTimer follows the clock, so the 12 s count starts when
        // the last animation ends. For example, an animation ending at 100 s lets the idle action
        // start at 112 s.
        if(_anim != null && _anim.AnimIsPlaying)
        {
            _animTimer = Time.time;
        }

        // During size comparison, or with no animal loaded, both timers are held so no idle action
        // can start.
        if(_isScale == true || _animalModel == null)
        {
            _guidTimer = Time.time;
            _animTimer = Time.time;
        }

    }

    /// <summary>
    /// Routes numeric button ids to the same handlers as the on-screen buttons. Ids 23 and 66
    /// replay the introduction, 19, 21, 88 and 92 act as Left, and 20, 22, 87 and 93 act as Right.
    /// Any other id does nothing itself, but it still marks the user as active and restarts the
    /// idle prompt countdown.
    /// </summary>
    public void OnClick(int btnId)
    {
        switch(btnId)
        {

            case 23:
            case 66:
                oKEvent(true);
            break;

            case 19:
                leftEvent(false);
            break;
            
            case 20:
                rightEvent(false);
            break;

            case 21:
                leftEvent(false);
            break;

            case 22:
                rightEvent(false);
            break;

            case 88:
            case 92:
                leftEvent(false);
            break;
            
            case 87:
            case 93:
                rightEvent(false);
            break;
        }
        
        _guidTimer = Time.time;
        _isFirstShowFunc = true;
        
        addNoTouchTips();
    }

    /// <summary>
    /// Sends Left to the first view that applies: picture pages, then growth pages, then rotation
    /// of the animal. With isUpdate true, the pages are skipped and only rotation can happen; every
    /// call in this file passes false. With no page open and no animal loaded, only _guidTimer is
    /// refreshed.
    /// </summary>
    private void leftEvent(bool isUpdate)
    {
        if(_textureInfo.gameObject.activeSelf  && !isUpdate)
        {
            _textureInfo.MoveNext(false);
        }
        else if(_growUpForm.gameObject.activeSelf && !isUpdate)
        {
            _growUpForm.MoveNext(false);
        }
        else if(_anim != null)
        {
            _anim.RotateAnimal(false);
        }
        _guidTimer = Time.time;
    }

    /// <summary>
    /// Mirror of leftEvent that passes true to MoveNext and RotateAnimal where leftEvent passes
    /// false.
    /// </summary>
    private void rightEvent(bool isUpdate)
    {
        if(_textureInfo.gameObject.activeSelf  && !isUpdate)
        {
            _textureInfo.MoveNext(true);
        }
        else if(_growUpForm.gameObject.activeSelf && !isUpdate)
        {
            _growUpForm.MoveNext(true);
        }
        else if(_anim != null)
        {
            _anim.RotateAnimal(true);
        }
        _guidTimer = Time.time;
    }

    /// <summary>
    /// Plays the introduction clip. After the length PlayAudio returns plus 0.5 s, it marks the
    /// introduction finished and starts the idle prompt loop. The timer is in the "3DAnimForTV"
    /// group, so resetModel cancels it along with the animal's other timers.
    /// </summary>
    private void oKEvent(bool isBtn)
    {
        // While this is true, Update holds the guide timer and addNoTouchTips does nothing, until
        // the clip ends.
        _isIntroduceOver = true;
        _bIntroduceOver = false;
        Timing.Instance.AddTimingEvent("introduceOverCallBack",AudioManager.Instance.PlayAudio(_introduceClipPath,SoundType.PlayOtherSound) + 0.5f,()=>{
            Debug.Log("介绍完毕！");
            _bIntroduceOver = true;

            addNoTouchTips();
        
            _isIntroduceOver = false;

            // Button presses stop here; only the automatic run from animModel can schedule the
            // feature-card guide.
            if(isBtn)
            {
                return;
            }

            // After the automatic run, a 10 s check shows the feature-card guide and raises _showNum
            // while the same animal card is still the last seen and no feature card has been used,
            // up to 3.
            if(_showNum < 3)
            {
                Timing.Instance.AddTimingEvent("WaitTimeCallBack",10f,()=>{

                    // _cardName matching _animalModelName means the last recognized card is still
                    // this animal, not a feature card.
                    if(_cardName == _animalModelName && !_isFirstShowFunc)
                    {
                        _showNum ++;
                        guidInfo(GuidType.FuncCards);
                    }

                },"3DAnimForTV");
            }
           
        },"3DAnimForTV");
    }

    /// <summary>
    /// Restarts a 15 s idle countdown, but only after an introduction has finished. Both pending
    /// events are removed first, so each input that calls this pushes the next prompt back to a
    /// full 15 s.
    /// </summary>
    private void addNoTouchTips()
    {
        
        if(_bIntroduceOver)
        {

            Timing.Instance.RemoveTimingEvent("NoTouchTip");
            Timing.Instance.RemoveTimingEvent("audioGuide");
            Timing.Instance.AddTimingEvent("NoTouchTip",15f,()=>{
                
                // Random.Range with ints excludes the upper bound, so this is 2 or 3 and picks
                // guide2 or guide3.
                int audioIndex = UnityEngine.Random.Range(2,4);

                _isPlayingAutoGuide = true;

                // When the prompt clip ends, this method runs again. An idle user therefore hears
                // a prompt about every 15 s plus the clip length.
                Timing.Instance.AddTimingEvent("audioGuide",AudioManager.Instance.PlayAudio(Resources.Load<AudioClip>("Audio/Common/guide" + audioIndex),SoundType.PlayOtherSound),()=>{

                    addNoTouchTips();

                });
            });
        }
    }

    /// <summary>
    /// Entry point for each recognized card. Feature cards pass only if the current animal type
    /// enables that feature, while animal cards always pass. Showing the loaded animal again is
    /// ignored, and each feature method ignores a repeat of a feature that is already running.
    /// </summary>
    public void Found(string name)
    {
        // Stored before the checks, so a rejected feature card still becomes the last card seen.
        // That also stops the pending guide check in oKEvent from firing.
        _cardName = name;

        CardTypes cardType = CardType.getCardType(name);
        
        if(!_funcTypeDic.ContainsKey(cardType) || _funcTypeDic[cardType] == false)
        {
            if(cardType != CardTypes.Animals)
            {
                Log.Debug("当前动物没有此功能");
                AudioManager.Instance.PlayAudio(Resources.Load<AudioClip>("Audio/Common/cardFail"),SoundType.PlayTip);
                return;
            }
            
        }
        // Showing the current animal card again changes nothing, not even the timers below.
        if(_animalModelName == name)
        {
            return;
        }
        
        // A new card removes any introduction panel and ends an open guide before anything else
        // runs.
        if(_introducePanel != null)
        {
            Destroy(_introducePanel);
            _introducePanel = null;
        }
        if(_guidPanel.activeSelf)
        {
            _guidPanel.GetComponent<GuidPanel>().Over();
        }
        _guidTimer = Time.time;

        addNoTouchTips();

        
        // A feature card of a new type first tears down the previous feature, while the same type
        // goes straight to its method. An animal card only makes sure ModelPanel is visible;
        // animModel clears the old animal.
        if(cardType != CardTypes.Animals)
        {
            if(_currCardType != cardType)
            {   
                resetFunc();
                _currCardType = cardType;
            }
        }
        else if(!_modelPanel.activeSelf)
        {
            _modelPanel.SetActive(true);
        }

        
        switch(cardType) 
        {

            case CardTypes.Animals:
                animModel(name);
            break;
            case CardTypes.FootEats:
                foodEats(name);
            break;
            case CardTypes.TextureInfo:
                textureInfo();
            break;
            case CardTypes.Scale:
                compare_Scale();
            break;
            case CardTypes.GrowUpForm:
                growUp_Form();
            break;
        }

    }

    public void Lost(string name,GameObject target)
    {

    }

    private void guidInfo(GuidType guidType)
    {
        _guidPanel.SetActive(true);
        _guidPanel.GetComponent<GuidPanel>().Init(guidType);
    }

    /// <summary>
    /// Picks the background for the animal type. For ocean and sky animals, the six model names
    /// listed get the alternate "2" image. A type with no case, such as None, leaves the path
    /// empty.
    /// </summary>
    private void setAnimBG(AnimalType animType)
    {
        string bgPath = string.Empty;

        switch(animType)
        {
            case AnimalType.OceanAnim:
                switch(_animalModelName)
                {
                    case "dabaisha":
                    case "fufen":
                    case "hujing":
                    case "lanjing":
                    case "shuangjisha":
                    case "wuzei":
                        bgPath = "Texture/BG/OceanBG2.png";
                    break;

                    default:
                    bgPath = "Texture/BG/OceanBG.png";
                    break;
                }
                
            break;
            case AnimalType.LandAnim:
            bgPath = "Texture/BG/LandBG.png";
            break;
            case AnimalType.SkyAnim:
                switch(_animalModelName)
                {
                    case "dabaisha":
                    case "fufen":
                    case "hujing":
                    case "lanjing":
                    case "shuangjisha":
                    case "wuzei":
                        bgPath = "Texture/BG/SkyBG2.png";
                    break;

                    default:
                        bgPath = "Texture/BG/SkyBG.png";
                    break;
                }
                
            break;
            case AnimalType.InsectAnim:
            bgPath = "Texture/BG/InsectBG.png";
            break;
            case AnimalType.DinosoursAnim:
            bgPath = "Texture/BG/DinosoursBG.png";
            break;
        }

       


        if(bgPath == _currBgPath)
        {
            return;
        }
        Log.Debug(bgPath);
        _currBgPath = bgPath;

        // The path is relative to the common book, not the animal's book.
        StartCoroutine(loadBgTexture(ResourceManager.Instance.CommonBookCode + "/" + _currBgPath,(Texture texture)=>{
            _bg.transform.GetComponent<RawImage>().texture = texture;
        }));
    }

    #region 菜单
    /// <summary>
    /// Shows the bottom bar and sets which feature icons appear, using CardType.GetFuncTypes. It
    /// runs only when the animal type changes, and its table is also the one Found checks feature
    /// cards against.
    /// </summary>
    private void setMenu(AnimalType animType)
    {
        if(_currAnimalType == animType)
        {
            return;
        }
        transform.Find("bottom").gameObject.SetActive(true);
        _funcTypeDic = CardType.GetFuncTypes(animType);
        // Only types present as keys are touched; an icon whose type is missing keeps its previous
        // visibility.
        foreach(CardTypes cardtype in _funcTypeDic.Keys)
        {
            switch(cardtype)
            {
                case CardTypes.FootEats:
                    transform.Find("bottom/grid/feed").gameObject.SetActive(_funcTypeDic[cardtype]);
                break;
                case CardTypes.TextureInfo:
                    transform.Find("bottom/grid/pic").gameObject.SetActive(_funcTypeDic[cardtype]);
                break;
                case CardTypes.Scale:
                    transform.Find("bottom/grid/contrast").gameObject.SetActive(_funcTypeDic[cardtype]);
                break;
                case CardTypes.GrowUpForm:
                    transform.Find("bottom/grid/grow").gameObject.SetActive(_funcTypeDic[cardtype]);
                break;
            }
        }
    }

    /// <summary>
    /// Builds the round menu once per instance. The template's first image is renamed Image1, and
    /// two copies named Image2 and Image3 are added to it. Menu children after the first are
    /// destroyed, and one item per feature type is then cloned from the template with three sprites
    /// each.
    /// </summary>
    private void initMenu(AnimalType animType)
    {
        if(_isInitMenu)
        {
            return;
        }
        _isInitMenu = true;

        Transform menu = _modelPanel.transform.Find("Menu");
        menu.gameObject.SetActive(true);
        Transform item = _modelPanel.transform.Find("Menu/item");

        Image tem = item.GetChild(0).GetComponent<Image>();
        _funcTypeDic = CardType.GetFuncTypes(animType);
        tem.gameObject.name = "Image1";
        MyUtils.AddChild(tem.gameObject,item.gameObject).name = "Image2";
        MyUtils.AddChild(tem.gameObject,item.gameObject).name = "Image3";
        // Destroy takes effect at the end of the frame, so childCount stays the same throughout
        // this loop.
        for (int i = 1; i < menu.childCount; i++)
        {
            Destroy(menu.GetChild(i).gameObject);
        }
        _funcTranList.Clear();
        foreach(CardTypes cardtype in _funcTypeDic.Keys)
        {
            Transform funcItem = MyUtils.AddChild( item.gameObject,menu.gameObject).transform;

            
            switch(cardtype)
            {
                case CardTypes.FootEats:
                    funcItem.GetChild(0).GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Main/foodEats").GetComponent<SpriteRenderer>().sprite;
                    funcItem.GetChild(1).GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Main/foodEats2").GetComponent<SpriteRenderer>().sprite;
                    funcItem.GetChild(2).GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Main/foodEats3").GetComponent<SpriteRenderer>().sprite;
                    
                    funcItem.name = "foodEats";
                    _funcTranList.Add(CardTypes.FootEats,funcItem);
                break;
                case CardTypes.TextureInfo:
                    
                    funcItem.GetChild(0).GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Main/textureInfo").GetComponent<SpriteRenderer>().sprite;
                    funcItem.GetChild(1).GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Main/textureInfo2").GetComponent<SpriteRenderer>().sprite;
                    funcItem.GetChild(2).GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Main/textureInfo3").GetComponent<SpriteRenderer>().sprite;
                    funcItem.name = "textureInfo";
                    _funcTranList.Add(CardTypes.TextureInfo,funcItem);
                break;
                case CardTypes.Scale:
                    funcItem.GetChild(0).GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Main/scale").GetComponent<SpriteRenderer>().sprite;
                    funcItem.GetChild(1).GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Main/scale2").GetComponent<SpriteRenderer>().sprite;
                    funcItem.GetChild(2).GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Main/scale3").GetComponent<SpriteRenderer>().sprite;
                    funcItem.name = "scale";
                    _funcTranList.Add(CardTypes.Scale,funcItem);
                break;
                case CardTypes.GrowUpForm:
                    funcItem.GetChild(0).GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Main/growUpForm").GetComponent<SpriteRenderer>().sprite;
                    funcItem.GetChild(1).GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Main/growUpForm2").GetComponent<SpriteRenderer>().sprite;
                    funcItem.GetChild(2).GetComponent<Image>().sprite = Resources.Load<GameObject>("Atlas/Main/growUpForm3").GetComponent<SpriteRenderer>().sprite;
                    funcItem.name = "growUpForm";
                    _funcTranList.Add(CardTypes.GrowUpForm,funcItem);
                break;
            }
            // Enabled features show their first image and disabled ones their third; the second
            // stays hidden in both cases.
            if(_funcTypeDic[cardtype])
            {
                funcItem.GetChild(0).gameObject.SetActive(true);
                funcItem.GetChild(1).gameObject.SetActive(false);
                funcItem.GetChild(2).gameObject.SetActive(false);

            }
            else
            {
                funcItem.GetChild(0).gameObject.SetActive(false);
                funcItem.GetChild(1).gameObject.SetActive(false);
                funcItem.GetChild(2).gameObject.SetActive(true);
            }

            funcItem.GetChild(0).GetComponent<Image>().SetNativeSize();
            funcItem.GetChild(1).GetComponent<Image>().SetNativeSize();
            funcItem.GetChild(2).GetComponent<Image>().SetNativeSize();
            funcItem.transform.localScale = Vector3.one * _menuScale;
        }
    }

    /// <summary>
    /// Starts the menu opening animation once. Update then runs _showMenu every frame until it
    /// clears itself.
    /// </summary>
    private void showMenuItem()
    {
        if(_isShowMenu)
        {
            return;
        }
        _isShowMenu = true;

        float rotSpeed = 50;
        float rotTimer = 0;
        int rotIndex = 0;
        bool isright = true;
        
        Vector3 currRot = new Vector3();

        Transform menu = _modelPanel.transform.Find("Menu");
        for(int i = 1;i < menu.childCount ;i++)
        {
            menu.GetChild(i).localEulerAngles = Vector3.zero;
        }
        
        RectTransform menuRect = menu.GetComponent<RectTransform>();
        Vector3[] targetRots = {new Vector3(0,0,35),new Vector3(0,0,325),new Vector3(0,0,0)};

        // The menu starts at the origin with scale zero. It grows by 1 per second and rises by 150
        // units per second to y=150, so both take about a second.
        menuRect.anchoredPosition = new Vector2(0,0);
        menu.localScale = Vector3.zero;

        _showMenu = ()=>{
            menuRect.anchoredPosition = Vector2.MoveTowards(menuRect.anchoredPosition,new Vector2(0,150),150*Time.deltaTime);
            menu.localScale = Vector3.MoveTowards(menu.localScale,Vector3.one,Time.deltaTime);
            // Once the scale is within 0.1 of 1, the enabled items swing. Their angle is 50 times
            // rotTimer, which rises or falls as isright flips.
            if((Mathf.Abs(menu.localScale.x - 1)) <= 0.1f)
            {
                if(isright)
                {
                    rotTimer += Time.deltaTime;
                }
                else
                {
                    rotTimer -= Time.deltaTime;
                    
                }
                foreach(CardTypes ct in _funcTypeDic.Keys)
                {
                    if(_funcTypeDic[ct])
                    {
                        _funcTranList[ct].localEulerAngles = new Vector3(0,0,rotSpeed * rotTimer);
                        // currRot keeps the angle of the last enabled item; every enabled item
                        // gets the same angle.
                        currRot = _funcTranList[ct].localEulerAngles;
                    }
                }

                // A phase ends within 8 degrees of its target. The 35 target is met at 27 degrees,
                // when rotTimer is 0.54 s. Going back, the angle turns negative and Unity reports
                // it as 333 or more, which meets 325 at rotTimer -0.54. The last phase ends when
                // the angle crosses into 0 to 8 degrees, and every enabled item then snaps to 0.
                if(Mathf.Abs(targetRots[rotIndex].z - currRot.z) <= 8)
                {
                    Log.Debug("in show-------------------------" + rotIndex);
                    rotIndex ++;
                    isright = !isright;
                    if(rotIndex > 2)
                    {
                        foreach(CardTypes ct in _funcTypeDic.Keys)
                        {
                            if(_funcTypeDic[ct])
                            {
                                _funcTranList[ct].localEulerAngles = targetRots[2];
                            }
                            
                        }
                        _showMenu = null;
                        rotIndex = 0;
                        
                    }
                }
            }
                 
        };
    }

    private void switchMenuItem(CardTypes cardType,bool isOn)
    {
    }

    /// <summary>
    /// Clears everything tied to the current animal. resetFunc runs first because its
    /// comparison-figure branch still reads _anim, _cardName and _animalModelName. Removing the
    /// "3DAnimForTV" group cancels any pending narration chain or guide check.
    /// </summary>
    private void resetModel()
    {

        resetFunc();
        if(_animalModel != null)
        {
            Destroy(_animalModel);
            ResourceManager.Instance.Unload(_currAnimalBookCode + "/models/" + _animalModelName);
            
            _animalModel = null;
            _anim = null;
        }

        // Dropping the page lists makes the next animal load its own pictures.
        if(_textureInfoList != null)
        {
            _textureInfoList.Clear();
            _textureInfoList = null;
        }

        if(_growUpFormList != null)
        {
            _growUpFormList.Clear();
            _growUpFormList = null;
        }
        
        _currAnimalBookCode = null;

        _animalModelName = null;

        _isIntroduceOver = false;
        _bIntroduceOver = false;
        
        AudioManager.Instance.StopAllSound();
        Timing.Instance.RemoveTimingEventsByBelong("3DAnimForTV");
        Log.Debug("清空有关模型缓存");
    }

    /// <summary>
    /// Tears down the running feature but keeps the animal loaded.
    /// </summary>
    private void resetFunc()
    {
        if(_foodModel != null)
        {
            // Removes every timer the feeding sequence may have pending, so none of them later
            // runs against the destroyed food.
            Timing.Instance.RemoveTimingEvent("AnimFoodEats");
            Timing.Instance.RemoveTimingEvent("FoodEats");
            Timing.Instance.RemoveTimingEvent("FoodClear");
            Timing.Instance.RemoveTimingEvent("FoodTip");
            Destroy(_foodModel);
            ResourceManager.Instance.Unload(_foodBookCode + "/models/foods/" + _foodModelName);
            _foodModel = null;
            _foodModelName = null;
            _foodEatEvent = null;
            _overAgain = null;
        }
        if(_scaleMen != null)
        {
            Timing.Instance.RemoveTimingEvent("CompareScaleCallBack");
            // When the last card is a non-ocean animal card, the figure is removed at once. In
            // every other case, the animal turns back and the figure plays its exit through
            // CompareScaleMen.Over before it is destroyed and unloaded.
            if(CardType.getCardType(_cardName) == CardTypes.Animals && ConfigManager.Instance.GetModelConfigure(_cardName).Type != "OceanAnim")
            {
                _isScale = false;
                Destroy(_scaleMen);
                ResourceManager.Instance.Unload(_foodBookCode + "/models/" + ConfigManager.Instance.GetModelConfigure(_animalModelName).Type.ToLower() + "/men");
                _scaleMen = null;
            }
            else
            {
                _anim.ReturnCurrRot();
                _scaleMen.GetComponent<CompareScaleMen>().Over(()=>{
                    _isScale = false;
                    Destroy(_scaleMen);
                    ResourceManager.Instance.Unload(_foodBookCode + "/models/" + ConfigManager.Instance.GetModelConfigure(_animalModelName).Type.ToLower() + "/men");
                    _scaleMen = null;
                });
            }
            
        }

        _textureInfo.gameObject.SetActive(false);
        _growUpForm.gameObject.SetActive(false);

        // Switching the model off and on during a feeding interrupts the eat or noteat animation
        // tied to the food just destroyed.
        if(_animalModel != null && _isFoodEats)
        {
            _animalModel.SetActive(false);
            _animalModel.SetActive(true);
        }

        switchMenuItem(CardTypes.None,false);
        _isFoodEats = false;
        _isTextureInfo = false;
        _isGrowUpForm = false;
        _isPageNext = false;

        // Resets the refusal count and hides any food hint.
        _eatWrong = 0;
        if(_food != null)
            _food.color = new Color(1,1,1,0);
    }

    #region 模型
    /// <summary>
    /// Loads a new animal, plays its show clip and then its name clip, and then runs
    /// the introduction through oKEvent(false).
    /// </summary>
    private void animModel(string name)
    {
        // Empty names and the animal already shown are ignored.
        if(_animalModelName == name || name == string.Empty)
        {
            return;
        }

        if(_animalModel != null)
        {
            resetModel();
            
        }

        
        // Starts the 12 s idle count from now.
        _animTimer = Time.time;
        _animalModelName = name;
        // The model comes from the current book's bundle and is parented under Model, which also
        // holds ModelCamera.
        ResourceManager.Instance.Load(GameManager.Instance.CurrBookCode + "/models/" + _animalModelName, (AssetBundle ab)=>{
            _animalModel = MyUtils.AddChild(ab.LoadAsset<GameObject>(_animalModelName),_model);
            _anim = _animalModel.AddComponent<AnimalModel>();

            _anim.AnimalCard = _animalModelName;

            Text animName = _modelPanel.transform.Find("AnimalName/Text").GetComponent<Text>();
            animName.text = ConfigManager.Instance.GetModelConfigure(_animalModelName).Cname;
            _modelPanel.transform.Find("AnimalName/English").GetComponent<Text>().text = ConfigManager.Instance.GetModelConfigure(_animalModelName).Ename;
            float nameWith = animName.preferredWidth + 80 > 300 ? animName.preferredWidth + 80 : 300;
            _modelPanel.transform.Find("AnimalName").gameObject.SetActive(true);
        });

        
        
        // Clip paths are built from the configured Type: a Type-wide show clip, then this model's
        // C_ name clip and Cn_ introduction clip. Sky animals replace the show clip with their own
        // S_ clip.
        string introducePath = "Audio/" + ConfigManager.Instance.GetModelConfigure(_animalModelName).Type + "/models/" + ConfigManager.Instance.GetModelConfigure(_animalModelName).Type + "Show";
        
        string NameClipPath = "Audio/" +ConfigManager.Instance.GetModelConfigure(_animalModelName).Type +"/models/name/C_"+ _animalModelName;
        
        _introduceClipPath = "Audio/" + ConfigManager.Instance.GetModelConfigure(_animalModelName).Type + "/models/introduce/Cn_"+ _animalModelName;
        
        AnimalType animType = AnimalType.None;

        _currAnimalBookCode = GameManager.Instance.CurrBookCode;

        // A Type with no case leaves animType as None.
        switch(ConfigManager.Instance.GetModelConfigure(_animalModelName).Type)
        {
            
            case "OceanAnim":
                animType = AnimalType.OceanAnim;
            break;
            case "LandAnim":
                animType = AnimalType.LandAnim;
            break;
            case "SkyAnim":

                introducePath = "Audio/" + ConfigManager.Instance.GetModelConfigure(_animalModelName).Type + "/models/show/S_"+ _animalModelName;
                animType = AnimalType.SkyAnim;
            break;
            case "InsectAnim":
                animType = AnimalType.InsectAnim;
            break;
            case "DinosoursAnim":
                animType = AnimalType.DinosoursAnim;
            break;
        }  

        setAnimBG(animType);
        setMenu(animType);

        _currAnimalType = animType;
        // _anim is assigned inside the load callback, which ResourceManager.Load runs before it
        // returns.
        _anim.AnimType = animType;

        // Each step waits for the length PlayAudio returns, with 0.3 s added before oKEvent. Both
        // timers are in the "3DAnimForTV" group, so resetModel cancels a half-finished chain.
        Timing.Instance.AddTimingEvent("showOverCallBack",AudioManager.Instance.PlayAudio(introducePath,SoundType.PlayOtherSound),()=>{
            
            // 动画介绍和名字怕冲突
            Timing.Instance.AddTimingEvent("soundOverCallBack",AudioManager.Instance.PlayAudio(NameClipPath,SoundType.PlayOtherSound) + 0.3f,()=>{
                oKEvent(false);
            },"3DAnimForTV");
        },"3DAnimForTV");
            
        // Cleared so the guide check scheduled after the introduction counts this animal as
        // untouched.
        _isFirstShowFunc = false;
    }

    /// <summary>
    /// Feeds the current animal the named food. A different food during a feeding replaces the old
    /// one, and the same food is ignored.
    /// </summary>
    private void foodEats(string name)
    {
        
        if(_isFoodEats)
        {
            if(_foodModelName == name)
            {
                return;
            }
            
            Timing.Instance.RemoveTimingEvent("AnimFoodEats");
            Timing.Instance.RemoveTimingEvent("FoodEats");
            Timing.Instance.RemoveTimingEvent("FoodClear");
            Destroy(_foodModel);
            ResourceManager.Instance.Unload(_foodBookCode + "/models/foods/" + _foodModelName);
            _foodModel = null;
            _isFoodEats = false;

            switchMenuItem(CardTypes.FootEats,false);
            _overAgain = null;
            // If the old food's animation is still playing, its completion callback calls
            // _overAgain instead of cleaning up. _overAgain clears itself and runs whatever
            // _foodEatEvent holds at that moment, which is the new food's sequence built below.
            if(_anim.AnimIsPlaying)
            {
                _overAgain = ()=>{
                    _overAgain = null;
                    if(_foodEatEvent != null)
                    {
                        _foodEatEvent();
                    }
                    
                };
            }
        }

        if(_animalModel != null)
        {
            _animTimer = Time.time;
            // Set before loading so Update's idle-action callback and the guide timer treat a
            // feeding as under way.
            _isFoodEats = true;

            bool isEat = false;
            GameObject foodParent = null;
            switchMenuItem(CardTypes.FootEats,true);

            // Stops a running hint fade and hides the hint.
            if(_food != null)
            {
                _food.DOKill();
                _food.color = new Color(1,1,1,0);
            }

            if(_foodModelName != name && name != string.Empty)
            {
                if(_foodModel != null)
                {
                    Destroy(_foodModel);
                    ResourceManager.Instance.Unload(_foodBookCode + "/models/foods/" + _foodModelName);
                    _foodModel = null;
                }
                _foodModelName = name;

                float clipLength = 0;

                ResourceManager.Instance.Load(_foodBookCode + "/models/foods/" + name,(AssetBundle ab)=>{
                    Log.Debug("实例食物" + _foodModelName);
                    string[] foodEats = ConfigManager.Instance.GetModelConfigure(_animalModelName).FoodsEat;
                    foodParent = _animalModel.transform.GetChild(0).gameObject;
                    // isEat becomes true when the food's configured Id appears in the animal's
                    // FoodsEat list. An eaten food for a land animal goes to foodPos2; every other
                    // case uses the model's first child.
                    for(int i=0;i < foodEats.Length;i++)
                    {
                        if(foodEats[i] == ConfigManager.Instance.GetFoodConfigureByName(_foodModelName).Id)
                        {
                            isEat = true;
                            if(_currAnimalType == AnimalType.LandAnim)
                            {
                                foodParent = _animalModel.transform.Find("foodPos2").gameObject;
                            }
                             
                        }
                    }
                    _foodModel = MyUtils.AddChild(ab.LoadAsset<GameObject>(name), foodParent);

                    // Adds the Effects/shiwu prefab half a unit below the food.
                    MyUtils.AddChild(Resources.Load<GameObject>("Effects/shiwu"),_foodModel).transform.localPosition = new Vector3(0,-0.5f,0);

                    clipLength = AudioManager.Instance.PlayAudio("Audio/Foods/" + name,SoundType.PlayTip);
                    
                    // The feeding sequence waits for the food narration (clipLength plus 0.1 s)
                    // before the eat or noteat animation plays. clipLength is read when this timer
                    // is added, so the cut made below while an animation plays still takes effect.
                    _foodEatEvent = ()=>{
                        Timing.Instance.AddTimingEvent("AnimFoodEats",clipLength + 0.1f,()=>{
                            
                        switch(_anim.AnimType)
                        {
                            case AnimalType.OceanAnim:
                                if(isEat)
                                {
                                    _anim.PlayAnim("eat",()=>{
                                        if(_overAgain != null)
                                        {
                                            _overAgain();
                                            return;
                                        }
                                        // For hujing and lanjing, the 1 s FoodEats timer below has
                                        // already removed the food, so this completion only resets
                                        // the state.
                                        if(_animalModelName == "hujing" || _animalModelName == "lanjing")
                                        {
                                            _isFoodEats = false;
                                            _animTimer = Time.time;
                                            _foodModelName = null;
                                            switchMenuItem(CardTypes.FootEats,false);
                                            return;
                                        }
                                        
                                        Destroy(_foodModel);
                                        ResourceManager.Instance.Unload(_foodBookCode + "/models/foods/" + _foodModelName);
                                        _foodModel = null;
                                        _isFoodEats = false;
                                        switchMenuItem(CardTypes.FootEats,false);
                                        _foodModelName = null;
                                        _animTimer = Time.time;

                                    });
                                    if(_animalModelName == "hujing" || _animalModelName == "lanjing")
                                    {
                                        Timing.Instance.AddTimingEvent("FoodEats",1f,()=>{
                                            Destroy(_foodModel);
                                            ResourceManager.Instance.Unload(_foodBookCode + "/models/foods/" + _foodModelName);
                                            _foodModel = null;
                                        },"3DAnimForTV");
                                    }
                                }
                                else
                                {
                                    _anim.PlayAnim("noteat",()=>{
                                        if(_overAgain != null)
                                        {
                                            _overAgain();
                                            return;
                                        }
                                        Destroy(_foodModel);
                                        ResourceManager.Instance.Unload(_foodBookCode + "/models/foods/" + _foodModelName);
                                        _foodModel = null;
                                        _isFoodEats = false;

                                        _foodModelName = null;
                                        switchMenuItem(CardTypes.FootEats,false);
                                        _animTimer = Time.time;
                                        foodEatWrong();
                                    });
                                }
                                
                            break;
                            case AnimalType.LandAnim:
                                if(isEat)
                                {
                                    _anim.PlayAnim("eat",()=>{
                                        if(_overAgain != null)
                                        {
                                            _overAgain();
                                            return;
                                        }
                                        Destroy(_foodModel);
                                        ResourceManager.Instance.Unload(_foodBookCode + "/models/foods/" + _foodModelName);
                                        _foodModel = null;
                                        _isFoodEats = false;

                                        switchMenuItem(CardTypes.FootEats,false);
                                        _foodModelName = null;
                                        _animTimer = Time.time;

                                    });
                                }
                                else
                                {
                                    _anim.PlayAnim("noteat",()=>{
                                        if(_overAgain != null)
                                        {
                                            _overAgain();
                                            return;
                                        }
                                        Destroy(_foodModel);
                                        ResourceManager.Instance.Unload(_foodBookCode + "/models/foods/" + _foodModelName);
                                        _foodModel = null;
                                        _isFoodEats = false;
                                        switchMenuItem(CardTypes.FootEats,false);
                                        _foodModelName = null;
                                        _animTimer = Time.time;
                                        foodEatWrong();
                                    });
                                }
                                
                            break;
                            case AnimalType.SkyAnim:
                                if(isEat)
                                {
                                    _anim.PlayAnim("eat",()=>{
                                        if(_overAgain != null)
                                        {
                                            _overAgain();
                                            return;
                                        }
                                        Destroy(_foodModel);
                                        ResourceManager.Instance.Unload(_foodBookCode + "/models/foods/" + _foodModelName);
                                        _foodModel = null;
                                        _isFoodEats = false;
                                        switchMenuItem(CardTypes.FootEats,false);
                                        _foodModelName = null;
                                        _animTimer = Time.time;

                                    });
                                    
                                    // For sky animals whose model has a FoodTarget, the food moves
                                    // onto it after a per-model delay and is removed 1 s later. A
                                    // delay of 0, including any name not listed, skips this step,
                                    // and the eat completion destroys the food instead.
                                    FoodTarget ft = _animalModel.GetComponentInChildren<FoodTarget>();
                                    if(ft != null)
                                    {
                                        float waitTime = 0;

                                        switch(_animalModelName)
                                        {
                                            case "huangli":
                                            waitTime = 0f;
                                            break;
                                            case "maotouying":
                                            waitTime = 1.966f;
                                            break;
                                            case "junjianniao":
                                            waitTime = 1.366f;
                                            break;
                                            case "tihu":
                                            waitTime = 1.466f;
                                            break;
                                            case "tujiu":
                                            waitTime = 1.8333f;
                                            break;
                                            case "dandinghe":
                                            waitTime = 2.0333f;
                                            break;
                                            case "laoying":
                                            waitTime = 1.8333f;
                                            break;
                                            case "juzuiniao":
                                            waitTime = 2.1f;
                                            break;
                                            case "jingtouguan":
                                            waitTime = 2f;
                                            break;
                                            default:
                                            waitTime = 0f;
                                            break;
                                        }
                                        if(waitTime != 0)
                                        {
                                            Timing.Instance.AddTimingEvent("FoodEats",waitTime,()=>{
                                            _foodModel.transform.SetParent(ft.transform,false);
                                            // SetParent keeps the local transform, and the scale
                                            // is then set to 0.8 of the former parent's local
                                            // scale.
                                            _foodModel.transform.localScale = foodParent.transform.localScale * 0.8f;

                                            Timing.Instance.AddTimingEvent("FoodClear",1f,()=>{
                                                Destroy(_foodModel);
                                                ResourceManager.Instance.Unload(_foodBookCode + "/models/foods/" + _foodModelName);
                                                _foodModel = null;
                                            },"3DAnimForTV");
                                            },"3DAnimForTV");
                                        }
                                        
                                    }
                                    

                                }
                                else
                                {
                                    _anim.PlayAnim("noteat",()=>{
                                        if(_overAgain != null)
                                        {
                                            _overAgain();
                                            return;
                                        }
                                        Destroy(_foodModel);
                                        ResourceManager.Instance.Unload(_foodBookCode + "/models/foods/" + _foodModelName);
                                        _foodModel = null;
                                        _isFoodEats = false;
                                        switchMenuItem(CardTypes.FootEats,false);
                                        _foodModelName = null;
                                        _animTimer = Time.time;

                                        foodEatWrong();
                                    });
                                }
                                
                            break;
                            case AnimalType.InsectAnim:

                            break;
                            case AnimalType.DinosoursAnim:

                            break;
                        }

                                    
                            
                        },"3DAnimForTV");
                    };

                    // With no animation playing, the sequence starts now. Otherwise it waits for a
                    // completion callback that calls _overAgain or _foodEatEvent.
                    if(!_anim.AnimIsPlaying)
                    {
                        _foodEatEvent();
                    }
                    else
                    {
                        // Time left until the current state reaches 95% of its length. For a 4 s
                        // state at normalizedTime 0.5, that is 3.8 - 2 = 1.8 s, and a 3 s food
                        // clip is then cut to 1.2 s, so eating starts about when the narration
                        // ends.
                        float waitForAnimOver = _anim.Anima.GetCurrentAnimatorStateInfo(0).length * 0.95f - _anim.Anima.GetCurrentAnimatorStateInfo(0).normalizedTime * _anim.Anima.GetCurrentAnimatorStateInfo(0).length;

                        Log.Debug(waitForAnimOver + "-----------------------动画剩余时间----------------------------");

                        // Clamped at zero when the animation outlasts the narration.
                        clipLength = clipLength - waitForAnimOver < 0 ? 0 : clipLength - waitForAnimOver;
                    }
                });
            }
        }

            
            
        // Set even when no animal is loaded.
        _isFirstShowFunc = true;
    }

    /// <summary>
    /// Counts a refused food. From the fourth refusal on, each one shows a random food from the
    /// animal's FoodsEat list as a hint. The hint fades in over 1 s, and after 5 s fades out over
    /// 0.2 s.
    /// </summary>
    private void foodEatWrong()
    {
        _eatWrong += 1;

        if(_eatWrong >= 4)
        {
            if(_food == null)
            {
                _food = transform.Find("ModelPanel/food").GetComponent<Image>();
            }
            string[] eats = ConfigManager.Instance.GetModelConfigure(_animalModelName).FoodsEat;
            // The int overload excludes the upper bound, so the index is always within eats.
            int index = UnityEngine.Random.Range(0,eats.Length);
            string eatName = eats[index];
            _food.sprite = Resources.Load<SpriteRenderer>("Atlas/food/" + eatName).sprite;
            _food.color = new Color(1,1,1,0);
            _food.DOFade(1,1f).SetEase(Ease.Linear);
            Timing.Instance.AddTimingEvent("FoodTip",5f,()=>{
                _food.DOFade(0,0.2f).SetEase(Ease.Linear);
            });
        }

    }

    /// <summary>
    /// Opens the animal's picture pages, loading them from the animal's book the first time.
    /// TextureNumber from the model configuration sets how many pictures are requested.
    /// </summary>
    private void textureInfo()
    {
        if(_isTextureInfo)
        {
            return;
        }
        if(_animalModel != null)
        {
            _isTextureInfo = true;
            // Page mode makes the Left and Right buttons turn pages instead of rotating the
            // animal.
            _isPageNext = true;
            
            Action initTextureInfo = ()=>{
                _textureInfo.gameObject.SetActive(true);
                switchMenuItem(CardTypes.TextureInfo,true);
                if(_animalModel != null)
                {
                    if(!_textureInfo.gameObject.activeSelf)
                    {
                        _textureInfo.gameObject.SetActive(true);
                    }
                    
                    // When the panel reports it has finished, the flags clear so the card can open
                    // the pages again.
                    _textureInfo.MoveOverCallBack = ()=>{
                        _isTextureInfo = false;
                        _isPageNext = false;
                        switchMenuItem(CardTypes.TextureInfo,false);
                    };
                }

            };

            if(_textureInfoList == null)
            {
                StartCoroutine(loadTextureList(_currAnimalBookCode + "/Texture/TextureInfo/" + _animalModelName, ConfigManager.Instance.GetModelConfigure(_animalModelName).TextureNumber,(List<Texture> textureList)=>{
                
                _textureInfoList = textureList;
                // The panel is switched on only for Init and off again; initTextureInfo then shows
                // it.
                _textureInfo.gameObject.SetActive(true);
                // 初始化
                _textureInfo.Init(_animalModelName,_textureInfoList);
                _textureInfo.gameObject.SetActive(false);
                initTextureInfo();
                }));
            }
            else
            {
                initTextureInfo();
            }

            AudioManager.Instance.PlayAudio("Audio/Common/textureInfo",SoundType.PlayTip);
        }
        _isFirstShowFunc = true;
    }

    /// <summary>
    /// For ocean and dinosaur animals, places a comparison figure next to the animal and turns the
    /// animal to face it. After 15 s, the comparison ends. Other types only set the flag and play
    /// the tip.
    /// </summary>
    private void compare_Scale()
    {
        if(_isScale)
        {
            return;
        }
        if(_animalModel != null)
        {
            _isScale = true;
            switchMenuItem(CardTypes.Scale,true);
            switch(_anim.AnimType)
            {
                case AnimalType.OceanAnim:

                    if(_scaleMen == null)
                    {
                        // _scaleMen is assigned in the load callback and used on the next line, so
                        // this depends on that callback having run before Load returns, as with
                        // _anim in animModel.
                        ResourceManager.Instance.Load(_foodBookCode + "/models/" + ConfigManager.Instance.GetModelConfigure(_animalModelName).Type.ToLower() + "/men",(AssetBundle ab)=>{
                            _scaleMen = MyUtils.AddChild(ab.LoadAsset<GameObject>("men"),_model);

                            
                        });
                        _scaleMen.AddComponent<CompareScaleMen>();
                    }
                    else if(!_scaleMen.activeSelf)
                    {
                        _scaleMen.SetActive(true);
                    }

                    AudioManager.Instance.PlayAudio("Audio/OceanAnim/models/MenShow",SoundType.PlayBgSub,true);
                    

                    // Placement comes from CompareScale.GetMenValue for this model. The figure
                    // starts at fromPosx, CompareScaleMen receives (0, height, depth) and
                    // (-fromPosx, height, depth), and the animal turns to menRot.
                    MenController menValue = CompareScale.GetMenValue(_animalModelName,_currAnimalType);
                    Animation ani = _scaleMen.GetComponentInChildren<Animation>();

                    _scaleMen.transform.localScale = Vector3.one * menValue.sizeScale;
                    _scaleMen.transform.localPosition = new Vector3(menValue.fromPosx,menValue.diverHeight,menValue.diverDepth);
                    _scaleMen.transform.localEulerAngles = menValue.menRot;
                    _scaleMen.GetComponent<CompareScaleMen>().Init(true,new Vector3(0,_scaleMen.transform.localPosition.y,_scaleMen.transform.localPosition.z),new Vector3(-menValue.fromPosx,menValue.diverHeight,menValue.diverDepth));
                    _anim.RotateAnimal(menValue.menRot,true);

                    // The idle clip goes on layer 0 and plays; every other clip moves to layer 1.
                    foreach(AnimationState state in ani)
                    {
                        if(state.clip.name == "idle")
                        {
                            state.layer = 0;
                            ani.Play(state.clip.name);
                            
                        }
                        else
                        {
                            state.layer = 1;
                        }
                        
                    }
                break;
                case AnimalType.LandAnim:
                    
                break;
                case AnimalType.SkyAnim:
                    
                break;
                case AnimalType.InsectAnim:
                    
                break;
                case AnimalType.DinosoursAnim:
                    
                    if(_scaleMen == null)
                    {
                        ResourceManager.Instance.Load(_foodBookCode + "/models/" + ConfigManager.Instance.GetModelConfigure(_animalModelName).Type.ToLower() + "/men",(AssetBundle ab)=>{
                            _scaleMen = MyUtils.AddChild(ab.LoadAsset<GameObject>("men"),_model);
                        });
                        _scaleMen.AddComponent<CompareScaleMen>();
                    }
                    else if(!_scaleMen.activeSelf)
                    {
                        _scaleMen.SetActive(true);
                    }
                    
                    GameObject ef = MyUtils.AddChild(Resources.Load<GameObject>("Effects/shiwu"),_scaleMen);

                        

                    MenController menValue1 = CompareScale.GetMenValue(_animalModelName,_currAnimalType);
                    Animator menAni = _scaleMen.transform.GetComponentInChildren<Animator>();
                    
                    // aiAndGao is set to 0 before placement and to menValue1.actionInt once the
                    // animal has turned.
                    menAni.SetInteger("aiAndGao",0);

                    _scaleMen.transform.localScale = Vector3.one * menValue1.sizeScale;
                    _scaleMen.transform.localPosition = menValue1.menPos;
                    _scaleMen.transform.localEulerAngles = menValue1.menRot;
                    _scaleMen.GetComponent<CompareScaleMen>().Init(false,_scaleMen.transform.localPosition,menValue1.menPos);
                    
                    

                    _anim.RotateAnimal(new Vector3(0,110,0),true);
                    menAni.SetInteger("aiAndGao",menValue1.actionInt);

                    // The effect is removed after 2 s.
                    Destroy(ef,2);
                    break;
            }

            AudioManager.Instance.PlayAudio("Audio/Common/scale",SoundType.PlayTip);

            // After 15 s, the animal turns back and the figure plays its exit. _isScale clears
            // only when that exit finishes, so the card cannot restart the comparison before then.
            Timing.Instance.AddTimingEvent("CompareScaleCallBack",15,()=>{
                if(_scaleMen != null)
                {
                    //该镜头对比完成，将要被隐藏;
                    
                    _anim.ReturnCurrRot();
                    _scaleMen.GetComponent<CompareScaleMen>().Over(()=>{
                        _isScale = false;
                    });
                }

                switchMenuItem(CardTypes.Scale,false);

            },"3DAnimForTV");
                
            
            _isFirstShowFunc = true;
        }
    }

    /// <summary>
    /// Opens the growth pages the same way textureInfo opens the picture pages. It uses
    /// GrowUpFormNumber and the GrowUpForm folder, and plays no tip clip.
    /// </summary>
    private void growUp_Form()
    {
        if(_isGrowUpForm)
        {
            return;
        }
        if(_animalModel != null)
        {
            _isGrowUpForm = true;
            _isPageNext = true;
            
            Action initGrowUpForm = ()=>{
                switchMenuItem(CardTypes.GrowUpForm,true);
                if(_animalModel != null)
                {

                    if(!_growUpForm.gameObject.activeSelf)
                    {
                        _growUpForm.gameObject.SetActive(true);
                    }
                    _growUpForm.MoveOverCallBack = ()=>{
                        _isGrowUpForm = false;
                        _isPageNext = false;
                        switchMenuItem(CardTypes.GrowUpForm,false);
                    };
                }
            };

            if(_growUpFormList == null)
            {
                StartCoroutine(loadTextureList(_currAnimalBookCode + "/Texture/GrowUpForm/" + _animalModelName,ConfigManager.Instance.GetModelConfigure(_animalModelName).GrowUpFormNumber,(List<Texture> textureList)=>{
                    _growUpFormList = textureList;

                    _growUpForm.gameObject.SetActive(true);
                    _growUpForm.Init(_animalModelName,_growUpFormList);
                    _growUpForm.gameObject.SetActive(false);
                initGrowUpForm();
                    Log.Debug("------------textureList.Count----------------" + textureList.Count);       
                
                }));
            }
            else
            {
                initGrowUpForm();
            }
        }
        _isFirstShowFunc = true;
    }
    #endregion
    /// <summary>
    /// Requests textureNumber local files, one per frame. Each file is named with the current
    /// animal name, a literal 0 and the index, so index 3 gives name03.jpg and index 12 gives
    /// name012.jpg. Textures are appended as the LocalLoad callbacks run, and the list is handed
    /// over after the last request.
    /// </summary>
    private IEnumerator loadTextureList(string folderPath,int textureNumber,Action<List<Texture>> callBack)
    {
        // Waits one frame before the first request.
        yield return null;
        int currIndex = 0;
        List<Texture> list = new List<Texture>();
        while(currIndex < textureNumber)
        {
            ResourceManager.Instance.LocalLoad(folderPath + "/" + _animalModelName + "0" +currIndex + ".jpg",(WWW www)=>{
                list.Add(www.texture);
            });
            currIndex ++;
            yield return null;
        }
        if(callBack != null)
        {
            Log.Debug("Texture Load over!!!!!!");
            callBack(list);
        }
    }

    /// <summary>
    /// Waits one frame, then loads the file and passes its texture to callBack.
    /// </summary>
    private IEnumerator loadBgTexture(string bgName,Action<Texture> callBack)
    {
        yield return null;
        ResourceManager.Instance.LocalLoad(bgName,(WWW www)=>{
            if(callBack != null)
            {
                Log.Debug("Texture Load over!!!!!!");
                callBack(www.texture);
            }
        });
    }
    #endregion

    /// <summary>
    /// Releases the background music bundle, the current animal and all sound, and removes the menu
    /// items built by initMenu.
    /// </summary>
    public void onDestroy()
    {
        ResourceManager.Instance.Unload(ResourceManager.Instance.CommonBookCode + "/audio/bg/bgsound");
        resetModel();
        AudioManager.Instance.StopAll();
        Transform menu = _modelPanel.transform.Find("Menu");
        Transform item = _modelPanel.transform.Find("Menu/item");
        
        int childC = menu.childCount;
        // Walks back from the last child and stops above index 1, so the first two children stay.
        for(int i= childC -1;i > 1;i--)
        {
            Destroy(menu.GetChild(i).gameObject);
        }
        _funcTranList.Clear();
        _funcTranList = null;
        _funcTypeDic = null;

        
    }

    /// <summary>
    /// Unity calls this with true when the app is paused. The screen then returns to its empty
    /// state, so a card has to be recognized again.
    /// </summary>
    public void OnApplicationPause(bool pause)
    {
        if(pause)
        {
            Debug.Log("unity pause!!!");

            // The figure is destroyed here, before resetModel, while _animalModelName still names
            // the animal for the unload path. With _scaleMen already null, resetFunc skips its
            // animated exit.
            if(_scaleMen != null)
            {
                Timing.Instance.RemoveTimingEvent("CompareScaleCallBack");
                _isScale = false;
                Destroy(_scaleMen);
                ResourceManager.Instance.Unload(_foodBookCode + "/models/" + ConfigManager.Instance.GetModelConfigure(_animalModelName).Type.ToLower() + "/men");
                _scaleMen = null;
                
            }
            resetModel();
            // Puts back the common background and empties _currBgPath, so the next animal's
            // background loads even if it matches the old one.
            _bg.GetComponent<RawImage>().texture = _bgTexture;
            _currBgPath = string.Empty;
            AudioManager.Instance.StopSingleSound(SoundType.PlayTip);

            _isShowMenu = false;
            
            _showMenu = null;
            _guidPanel.SetActive(false);
            _modelPanel.SetActive(false);
            // Frees assets that are no longer referenced now that the model and textures are gone.
            Resources.UnloadUnusedAssets();
        }
    }
}
