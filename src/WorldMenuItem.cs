/*
 * Shows one world in the menu in one of three states, each with its own sprites and texts. Awake
 * switches off every child renderer; SetData hides all three groups, picks a state from the
 * world's unlock data, fills its texts, shows that group and re-enables this object's renderer.
 * UpdateGUI later refreshes only the score.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class WorldMenuItem : MonoBehaviour
{
    public enum WorldState
    {
        Locked,
        Unlocked,
        Started
    }

    [Serializable]
    public class WorldStateListItem
    {
        public WorldState state;
        public List<PackedSprite> images;
        public List<SpriteText> texts;
    }

    public BackgroundColorChanger.BackgroundColor backgroundColor;
    public SpriteText enemiesTotal;
    public SpriteText enemiesKilled;
    public SpriteText scoreText;
    public SpriteText medalText;
    WorldVO world;
    public GameObject buyButton;
    public List<WorldStateListItem> worldStateButtons;

    void Awake()
    {
        Renderer[] list = gameObject.GetComponentsInChildren<Renderer>();

        for (int i = 0; i < list.Length; i++)
        {
            list[i].enabled = false;
        }
    }

    public void SetData(WorldVO data, UIPanel panel)
    {
        UIListItem listItem = GetComponent<UIListItem>();
        world = data;

        if (world == null)
        {
            return;
        }

        WorldStateListItem worldState = null;

        // Each of the three states needs an entry in worldStateButtons, since HideItems reads the
        // lists of whatever Find returns.
        worldState = worldStateButtons.Find(i => i.state == WorldMenuItem.WorldState.Started);
        HideItems(worldState);

        worldState = worldStateButtons.Find(i => i.state == WorldMenuItem.WorldState.Unlocked);
        HideItems(worldState);

        worldState = worldStateButtons.Find(i => i.state == WorldMenuItem.WorldState.Locked);
        HideItems(worldState);

        // An unlocked world loses its buy button and counts as Started only with more than one
        // unlocked level; with one it shows Unlocked without stats.
        if (world.IsUnlocked)
        {
            Destroy(buyButton);

            if (world.NumOfUnlockedLevels > 1)
            {
                worldState = worldStateButtons.Find(i => i.state == WorldMenuItem.WorldState.Started);
            
                medalText.Text = world.Medals.ToString();

                if (enemiesKilled != null)
                {
                    enemiesKilled.Text = world.NumberOfEnemiesCompleted.ToString();
                }

                if (enemiesTotal != null)
                {
                    enemiesTotal.Text = "/" + world.NumberOfEnemies;

                    float offset = 1.0f;

                    if (Localization.CurrentLanguage == "jp")
                    {
                        offset = 1.2f;
                    }

                    // Sets the total just right of the killed count: a killed width of 2 puts it 2
                    // units right, or 2.4 for Japanese.
                    enemiesTotal.transform.position =
                        enemiesKilled.transform.position + enemiesKilled.TotalWidth * Vector3.right * offset;
                }
                
                scoreText.Text = Localization.GetLocalizedPhrase("SCORE") + " " + ValueFormatter.formatScore(world.Score);
            }
            else
            {
                worldState = worldStateButtons.Find(i => i.state == WorldMenuItem.WorldState.Unlocked);
            }

        }
        else
        {
            worldState = worldStateButtons.Find(i => i.state == WorldMenuItem.WorldState.Locked);

            // For a locked world, each child button whose name contains Buy invokes its method on
            // the scene's MenuController.
            MenuController menuController = FindObjectOfType(typeof(MenuController)) as MenuController;

            foreach (UIButton buttons in this.GetComponentsInChildren<UIButton>())
            {
                if (buttons.name.Contains("Buy"))
                {
                    buttons.scriptWithMethodToInvoke = menuController;
                }
            }
        }

        if (worldState != null)
        {
            ShowItems(worldState);
        }

        if (listItem != null)
        {
            // Only unlocked worlds accept list input.
            listItem.controlIsEnabled = world.IsUnlocked;
        }
     
        // Awake disabled this renderer; it comes back even when no state group was found.
        this.gameObject.GetComponent<Renderer>().enabled = true;
    }

    public void UpdateGUI()
    {
        // Before SetData, or for a locked world, the score text stays unchanged.
        if (world != null)
        {
            if (world.IsUnlocked)
                scoreText.Text = Localization.GetLocalizedPhrase("SCORE") + " " + ValueFormatter.formatScore(world.Score);
        }
    }

    void ShowItems(WorldStateListItem listOfItems)
    {
        foreach (PackedSprite item in listOfItems.images)
        {
            item.Hide(false);
            // Clearing hideAtStart and re-enabling renderers undoes both Hide and Awake's renderer
            // switch-off for shown sprites.
            item.hideAtStart = false;

            foreach (Renderer itemRenderer in item.gameObject.GetComponents<Renderer>())
            {
                itemRenderer.enabled = true;
            }
        }

        foreach (SpriteText textItem in listOfItems.texts)
        {
            textItem.Hide(false);
        }
    }

    void HideItems(WorldStateListItem listOfItems)
    {
        foreach (PackedSprite item in listOfItems.images)
        {
            item.Hide(true);
        }

        foreach (SpriteText textItem in listOfItems.texts)
        {
            textItem.Hide(true);
        }
    }

    public WorldVO GetData()
    {
        return world;
    }
}
