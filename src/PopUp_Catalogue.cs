/*
 * Catalogue pop-up that lists entries fetched by AppCatalogue.RequestCatalogue in a scrolling
 * grid, sorted by popularity or by release number as chosen with two buttons. Refresh starts a
 * spinner, asks for the data and, in the callback, sorts it, sets the toggle look, and fills grid
 * slots by reusing earlier ones and creating more as needed, with any entry flagged as most recent
 * going to a separate slot. The spinner is an iterator advanced by Update rather than a coroutine,
 * and clearing the field stops it. Title, line and order buttons stay hidden until the first data
 * arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class PopUp_Catalogue : PopUp
{
    private enum OrderType {
        RELEASED,
        POPULARITY
    }

    // View
    public GameObject _prefab_Slot;
    public UIPanel _scrollPanel;
	public UIScrollView _scrollView;
    public UIGrid _grid;

    public UIBasicSprite _texture_Wall;
    public UIBasicSprite _texture_Floor;

    public UIBasicSprite _texture_Line;
    public UILabel _label_Title;

    public UILabel _label_Popular;
    public UILabel _label_Recent;

    public UILabel _label_Close;

    public UILabel _label_Loading;
    public UIBasicSprite _texture_Button_Popular;
    public UIBasicSprite _texture_Button_Recent;
    public UIBasicSprite _texture_Loading_1;
    public UIBasicSprite _texture_Loading_2;
    public UIBasicSprite _texture_Loading_3;
    public Transform _transform_Loading;


    public UIButton _button_Popular;
    public UIButton _button_Recent;
    public UIButton _button_Close;

    public Slot_Catalogue _slot_MostRecent;
    public List<Slot_Catalogue> _slot_List;


    // Controller
    private IEnumerator _thread_Loading;

    /// <summary>
    /// Chosen sort for the next Refresh; POPULARITY until a button changes it.
    /// </summary>
    private OrderType _orderType;

    protected override void Initialize_PopUp()
    {
        _slot_List = new List<Slot_Catalogue>();

        _texture_Wall.color = ColorSet._Color_ButtonFrame;
        _texture_Floor.color = ColorSet._Color_ButtonBase;

        _texture_Line.color = ColorSet._Color_ButtonFrame;
        _label_Title.color = ColorSet._Color_ButtonFrame;

        _label_Popular.color = ColorSet_Common._Color_TextWhite;

        _label_Recent.color = ColorSet_Common._Color_TextWhite;

        _label_Loading.color = ColorSet._Color_ButtonFrame;
        _label_Close.color = ColorSet._Color_ButtonFrame;

        _label_Title.text = TextSet_Common._Catalogue_Title;
        _label_Popular.text = TextSet_Common._Catalogue_Popular;
        _label_Recent.text = TextSet_Common._Catalogue_Recent;
        _label_Loading.text = TextSet_Common._Loading;
        _label_Close.text = TextSet_Common._Close;

        _texture_Button_Popular.color = ColorSet_Common._Color_TextOrange;
        _texture_Button_Recent.color = ColorSet_Common._Color_TextOrange;

        // The spinner stays hidden until the first step of Direct_Loading runs.
        _transform_Loading.gameObject.SetActive(false);
        _thread_Loading = null;

        _label_Title.gameObject.SetActive(false);
        _texture_Line.gameObject.SetActive(false);
        _button_Popular.gameObject.SetActive(false);
        _button_Recent.gameObject.SetActive(false);

        _button_Popular.onClick.Clear();
        _button_Popular.onClick.Add(new EventDelegate(ButtonResponse_Popular));

        _button_Recent.onClick.Clear();
        _button_Recent.onClick.Add(new EventDelegate(ButtonResponse_Recent));

        _button_Close.onClick.Clear();
        _button_Close.onClick.Add(new EventDelegate(ButtonResponse_Close));


        _orderType = OrderType.POPULARITY;

        // Turning off UIDragScrollView means dragging this slot does not scroll the grid's view.
        _slot_MostRecent.GetComponent<UIDragScrollView>().enabled = false;
        _slot_MostRecent.gameObject.SetActive(false);
    }

    private void ButtonResponse_Popular()
    {
        _orderType = OrderType.POPULARITY;
        Refresh();
    }

    private void ButtonResponse_Recent()
    {
        _orderType = OrderType.RELEASED;
        Refresh();
    }

    private void ButtonResponse_Close()
    {
        AppCatalogue.CheckCatalogue();
        Close();
    }

    /// <summary>
    /// New slots are parented to the grid at the origin and added to _slot_List so later refreshes
    /// reuse them; _grid.Reposition lays them out after filling.
    /// </summary>
    private Slot_Catalogue CreateSlot(CatalogueData data)
    {
        GameObject slotObject = Instantiate(_prefab_Slot, Vector3.zero, Quaternion.identity) as GameObject;
        Slot_Catalogue slot = slotObject.GetComponent<Slot_Catalogue>();
        slot._transform.parent = _grid.transform;
        slot._transform.localPosition = Vector3.zero;
        slot.Initialize(data);

        _slot_List.Add(slot);

        return slot;
    }

    public override void Refresh()
    {
        AdController.Hide_BannerView();

        _texture_Loading_1.color = ColorSet_Common.GetFigureColor(ColorElement.RED);
        _texture_Loading_2.color = ColorSet_Common.GetFigureColor(ColorElement.GREEN);
        _texture_Loading_3.color = ColorSet_Common.GetFigureColor(ColorElement.BLUE);
        _transform_Loading.localEulerAngles = Vector3.zero;

        // Only creates the iterator; its body, including showing the spinner, first runs when
        // Update calls MoveNext. If the catalogue callback runs before the next Update, the field
        // is already null and the spinner never appears.
        _thread_Loading = Direct_Loading();

        // The view and its clip offset go back to their starting position so a new list is shown
        // from its start.
        _scrollView.ResetPosition();
        _scrollPanel.transform.localPosition = Vector3.zero;
        _scrollPanel.clipOffset = Vector2.zero;

        AppCatalogue.RequestCatalogue(list => {
            List<CatalogueData> dataList = list;

            _label_Title.gameObject.SetActive(true);
            _texture_Line.gameObject.SetActive(true);

            _button_Popular.gameObject.SetActive(true);
            _button_Recent.gameObject.SetActive(true);

            if(_orderType == OrderType.POPULARITY)
            {
                // Ascending, so the lowest _popularity comes first.
                var popularityList = list.OrderBy(data => data._popularity);

                dataList = popularityList.ToList();

                _texture_Button_Popular.gameObject.SetActive(true);
                _texture_Button_Recent.gameObject.SetActive(false);

                _label_Popular.color = ColorSet_Common._Color_TextWhite;
                _label_Recent.color = ColorSet._Color_ButtonFrame;
            }
            else if(_orderType == OrderType.RELEASED)
            {
                // Descending, so the highest _releasedNumber comes first.
                var releasedList = list.OrderByDescending(data => data._releasedNumber);

                dataList = releasedList.ToList();

                _texture_Button_Popular.gameObject.SetActive(false);
                _texture_Button_Recent.gameObject.SetActive(true);

                _label_Popular.color = ColorSet._Color_ButtonFrame;
                _label_Recent.color = ColorSet_Common._Color_TextWhite;
            }

            for(int i=0; i<_slot_List.Count; i++)
            {
                // Hides every slot from index dataList.Count - 1 on; with 5 entries and 7 slots,
                // slots 4 to 6 are hidden, and the loop below shows again any slot it reuses.
                if(i >= dataList.Count - 1)
                {
                    _slot_List[i].gameObject.SetActive(false);
                }
            }

            // Counts list slots used, apart from i, because a most-recent entry takes no list
            // slot; with the third of 5 entries most recent, slots 0 to 3 are filled.
            int slotIndex = 0;
            

            for(int i=0; i<dataList.Count; i++)
            {
                // If several entries are flagged, each re-initializes the same slot and the last
                // one stays shown.
                if(dataList[i]._mostRecent)
                {
                    _slot_MostRecent.Initialize(dataList[i]);
                    _slot_MostRecent.gameObject.SetActive(true);
                }
                else
                {
                    if (slotIndex >= _slot_List.Count)
                    {
                        // create
                        CreateSlot(dataList[i]);
                    }
                    else
                    {
                        // reference
                        _slot_List[slotIndex].Initialize(dataList[i]);
                        // A slot hidden by an earlier, shorter list is shown again.
                        _slot_List[slotIndex].gameObject.SetActive(true);
                        // Zeroed so _grid.Reposition below places reused and new slots alike.
                        _slot_List[slotIndex]._transform.localPosition = Vector3.zero;
                    }

                    slotIndex++;
                }
            }

            // Nulling the field stops Update from advancing the spinner.
            _thread_Loading = null;
            _label_Loading.gameObject.SetActive(false);
            _transform_Loading.gameObject.SetActive(false);
            _grid.Reposition();
            UpdateColliderCash();
        });
    }

    /// <summary>
    /// The first MoveNext shows the spinner and yields; each later one turns it around the negative
    /// z direction by 120 degrees per second of RealTime.deltaTime.
    /// </summary>
    private IEnumerator Direct_Loading()
    {
        _label_Loading.gameObject.SetActive(true);
        _transform_Loading.gameObject.SetActive(true);

        float rotationSpeed = 120.0F;

        while(true)
        {
            yield return 0;
            _transform_Loading.localEulerAngles += Vector3.back * (rotationSpeed * RealTime.deltaTime);
        }
    }

    /// <summary>
    /// Advances the spinner iterator once per frame while one is set; the iterator never ends, so
    /// it stops only when the field is cleared.
    /// </summary>
    private void Update()
    {
        if(_thread_Loading != null)
        {
            if(_thread_Loading.MoveNext() == false)
            {
                _thread_Loading = null;
            }
        }
    }
    
}
