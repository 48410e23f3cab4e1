/*
 * Builds a grid of card panels. UpdateLayout instantiates a CardPrefab panel for each card in
 * cardList, rebuilds the column GameObjects under this object and parents the panels into them. In
 * stack mode, panels fill the columns in order up to MaxCardsinColumn. In curve mode, each panel
 * goes to the column whose index equals its LandCMC value, capped at the last column.
 * CreateColumns may raise NumberOfColumns or MaxCardsinColumn depending on overflow, so those
 * public fields can change as a side effect. loadCardListText fills cardList from cardListText
 * through the file reader singleton.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using mtg2;

/// <summary>
/// The HorizontalLayoutGroup places the created columns, which are parented directly under this
/// object, side by side.
/// </summary>
[RequireComponent(typeof(HorizontalLayoutGroup))]
public class CardLayoutManager : MonoBehaviour {

    //used for display
    public int NumberOfColumns;
    /// <summary>
    /// Sets the number of cards per column in stack mode and is the divisor for each panel's
    /// preferred height; CreateColumns may overwrite it under Rows overflow.
    /// </summary>
    public int MaxCardsinColumn;
    public StackMode currentStackMode;
    /// <summary>
    /// Chooses what CreateColumns does when the panels need more than NumberOfColumns columns:
    /// Columns adds columns, Rows deepens each column, and Curve leaves both values as set.
    /// </summary>
    public Overflow overflow;
    public enum StackMode
    {
        stack,
        Curve
    }

    public enum Overflow
    {
        Rows,
        Columns,
        Curve
    }
    public List<GameObject> Columns = new List<GameObject>();

    public List<mtg2.Card>  cardList;
    public GameObject CardPrefab;
    /// <summary>
    /// Holds the panels currently owned by this layout; ClearCards destroys them, and the assign
    /// methods reparent them.
    /// </summary>
    public List<GameObject> cardPanels = new List<GameObject>();

    public  bool deleteEpmtyColumns;

    [Multiline]
    public string cardListText ="5 Fire Shrine Keeper\n5 Wily Goblin\n6 Brazen Scourge\n1 Weldfast Engineer\n2 Neheb the Worthy\n2Deadeye Tormentor\n2 Ruin Raider\n5 The Scorpion God\n5 Imperial Lancer\n10 Deadeye Tracker\n5 Fire Shrine Keeper";

    //UI INTEREFACE
    public Texture2D[] ManaImgs;
    public void loadCardListText()
    {
        string erros = string.Empty;
        // Only the "Deck" list is kept; the "SideBoard" list from ParseDeckList is dropped, and
        // the message of unresolved lines is printed.
        cardList = Singleton<XrayFileReader>.Instance.ParseDeckList(cardListText, out erros)["Deck"];
        MonoBehaviour.print(erros);
    }
    void Awake()
    {
    }
    public void UpdateLayout()
    {
        // Passing true destroys the previous panels first, so repeated calls do not pile up
        // duplicates.
        LoadCards(cardList, true);

        // Must run after LoadCards, because it sizes the columns from cardPanels.Count.
        CreateColumns();

        if(currentStackMode == StackMode.Curve)
        {
            assignColumnsCurve();
        }
        else
        {
            assignColumnsStack();
        }
    }
    private void assignColumnsStack()
    {
        // parent card panel
        int column = 0;
        foreach(GameObject go in cardPanels)
        {
            go.transform.SetParent(null);
        }
        // CreateColumns makes ceil(panels / MaxCardsinColumn) columns or more, except with Curve
        // overflow, which adjusts neither value: the panels beyond the columns' room then all go
        // in the last column.
        for (int panel_i = 0; panel_i < cardPanels.Count; panel_i++)
        {
            //if column Is too Full
            if (Columns[column].transform.childCount >= MaxCardsinColumn && column < Columns.Count - 1)
            {
                // Moves on once a column holds MaxCardsinColumn panels; for example, 7 panels at 3
                // per column go 3, 3, 1.
                column++;
            }
            cardPanels[panel_i].transform.SetParent(Columns[column].transform);
        }
        foreach (GameObject go in cardPanels)
        {
            // Each panel's preferred height is the layout's height split into MaxCardsinColumn
            // slots, for example 600 / 4 = 150, so a full column fills the height.
            go.GetComponent<LayoutElement>().preferredHeight = this.GetComponent<RectTransform>().rect.height / MaxCardsinColumn;
        }
    }
    private void assignColumnsCurve()
    {
        foreach (GameObject go in cardPanels)
        {
            go.transform.SetParent(null);
        }

        // Within one column, panels end up ordered by color string, then name; in the capped last
        // column, higher costs come first.
        cardPanels = (from x 
                      in cardPanels
                      orderby LandCMC(x.GetComponent<CompactCardPanel>().cardData) descending
                      , LandColorString(x.GetComponent<CompactCardPanel>().cardData) 
                      , x.name
                      select x 
                      ).ToList();
        for (int panel_i = 0; panel_i < cardPanels.Count; panel_i++)
        {
            // The cost is the column index, so cost 0 (including cards with no cost) goes to
            // column 0. Any cost at or above NumberOfColumns-1 shares the last column: with 7
            // columns, a cost-9 card lands in column 6.
            int columnIndex = LandCMC(cardPanels[panel_i].GetComponent<CompactCardPanel>().cardData);
            if(columnIndex >  NumberOfColumns-1)
            {
                columnIndex = NumberOfColumns - 1;
            }
            cardPanels[panel_i].transform.SetParent(Columns[columnIndex].transform);
        }
        foreach (GameObject go in cardPanels)
        {
            go.GetComponent<LayoutElement>().preferredHeight = this.GetComponent<RectTransform>().rect.height / MaxCardsinColumn;
        }
    }
    public void LoadCards(List<mtg2.Card> cardList, bool clearCards = false)
    {
        if (clearCards)
        {
            ClearCards();
        }
        // The ref rebinds only the parameter, so the caller's cardList field keeps its order; only
        // the panels are created in sorted order.
        SortCardList(ref cardList);
        foreach (mtg2.Card card in cardList)
        {
            GameObject UiCard = Instantiate(CardPrefab);
            UiCard.name = card.name + "(CompactCardPanel)";
            UiCard.GetComponent<CompactCardPanel>().SetUpUI(card);
            // The assign methods later read this LayoutElement to set preferredHeight.
            UiCard.AddComponent<LayoutElement>();
            cardPanels.Add(UiCard);
            }
    }

    void SortCardList(ref List<mtg2.Card> cardList)
    {
        cardList = (from card
                     in cardList
                     orderby LandCMC(card) 
                             , card.type
                             , card.name
                     select card
                     ).ToList();
    }
    int LandCMC(mtg2.Card card)
    {
        // Cards without a cost count as 0, so they sort first and go in column 0 in curve mode.
        if (card.cost == null)
            return 0;
        return card.cost.CMC();
    }
    string LandColorString(mtg2.Card card)
    {
        if (card.cost == null)
            return card.getManaModes()[0].manaProduced.ColoredManaToString();
        return card.cost.ColoredManaToString();
    }
    private int TypeToInt(string type)
    {
        // Enum.Parse throws when the name is not a member of Constants.Card.Type.
        int index = (int)Enum.Parse(typeof(Constants.Card.Type), type);
        print(type + " = " + index);
        return index;
    }
    void ClearCards() {
        foreach (GameObject go in cardPanels)
        {
            Destroy(go);
        }
        // Clearing the list after Destroy keeps LoadCards from adding new panels next to
        // references to destroyed objects.
        cardPanels.Clear();
    }
    void CreateColumns() {
        if (overflow == Overflow.Curve)
        {

        }
        else
        {
            // Counts the columns needed at MaxCardsinColumn per column, rounded up: 10 panels at 4
            // per column need 3.
            int NumberOfNessicaryColomns = (int)Mathf.Ceil((float)cardPanels.Count / MaxCardsinColumn);
            if (NumberOfNessicaryColomns > NumberOfColumns)
            {
                if (overflow == Overflow.Columns)
                {
                    NumberOfColumns = NumberOfNessicaryColomns;
                }
                else
                {
                    // Rows overflow keeps the column count and raises the per-column limit
                    // instead: 10 panels over 2 columns gives 5.
                    MaxCardsinColumn = (int)Mathf.Ceil((float)cardPanels.Count / NumberOfColumns);
                }
            }
        }
        foreach (GameObject go in Columns)
        {
            // Detaching first keeps the panels from being destroyed along with the old columns.
            go.transform.DetachChildren();
            Destroy(go);
        }
        Columns = new List<GameObject>();
        //create the correct number of Columns
        while(Columns.Count() < NumberOfColumns)
        {
            addNewColumn();
        }
    }
    void addNewColumn()
    {
        GameObject column = new GameObject("Column");
        VerticalLayoutGroup columnLayout = column.AddComponent<VerticalLayoutGroup>();
        // Without forced height expansion, each panel keeps the preferredHeight set by the assign
        // methods.
        columnLayout.childForceExpandHeight = false;
        Columns.Add(column);
        column.transform.SetParent(this.transform);
    }
}
