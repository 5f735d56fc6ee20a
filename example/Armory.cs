/*
 * Builds the armory scene in code: an orthographic camera, four buildings that can be bought, a
 * workshop tab of four craftable items and a tab of two free tickets. Each building, item and
 * ticket reads its data from parallel arrays at the same index. Each building gets its own menu,
 * with name, price, description and buy and close buttons, and they all share one dark background
 * animator. Three tab buttons show one tab and hide the other, or hide both. The scene's
 * connection icons are added last.
 */
using UnityEngine;

namespace Example
{
    /// <summary>The armory: four buildings for sale, four power-ups to craft with a cool-down, two free tickets.</summary>
    public static partial class Host
    {
        static partial void ArmoryScene()
        {
            // The host's click sends no pointer press, and InterruptorMenu drops a click once the camera has
            // left the place of the last press; so the armory is one screen: every building's best camera
            // position is where the camera rests (the origin, camPos's default).
            var camera = Obj("ArmoryCamera");
            camera.tag = "MainCamera";
            camera.Add<Camera>().orthographic = true;
            camera.Add<CameraDrag>();

            var canvas = Obj("ArmoryCanvas");
            var dark = Obj("DarkBackground", canvas).Add<Animator>();
            // These arrays run in parallel: index i gives the building's key, its price and its
            // text, so Biblioteca costs 200.
            string[] keys = { "Forja", "Cuero", "Biblioteca", "Ajustes" };
            int[] prices = { 100, 150, 200, 250 };
            string[] texts = { "Forja tus primeras herramientas.", "Trabaja el cuero de tus armaduras.",
                "Estudia los libros de los maestros.", "Ajusta tus armas antes de cada asedio." };
            for (int i = 0; i < keys.Length; i++)
            {
                string key = keys[i];
                var building = Obj(key, canvas).Add<ComprasArmeria>();
                // Building names come from ItemNames starting at offset 6, so Forja (i = 0) takes
                // ItemNames[6] and Ajustes takes ItemNames[9].
                building.nombre = ItemNames[6 + i];
                building.precio = prices[i];
                building.descripcion = texts[i];
                building.colorDeshabilitado = new Color(0.5f, 0.5f, 0.5f, 1f);
                // The sprites are spaced 3 apart and centred on the origin: x runs -4.5, -1.5, 1.5
                // and 4.5 for i = 0 to 3.
                building.objetoSprite = SpriteObj(key + "Sprite", building.gameObject, new Vector3(i * 3 - 4.5f, 0, 2));
                building.objetoSprite.sortingOrder = 2;
                building.fondoOscuroAnimator = dark;
                building.openMenu = Btn(key + "Open", building.gameObject, () => building.InterruptorMenu(true));
                building.botonItem = Btn(key + "Item", building.gameObject);
                // The item button is labelled Comprado and starts hidden.
                Tmp(key + "ItemText", building.botonItem.gameObject, "Comprado");
                building.botonItem.gameObject.SetActive(false);
                var menu = Obj(key + "Menu", building.gameObject);
                building.menuAnimator = menu.Add<Animator>();
                building.txtNombre = Tmp(key + "Name", menu);
                building.txtPrecio = Tmp(key + "Price", menu);
                building.txtDescripcion = Tmp(key + "Description", menu);
                // Comprar is the building's own method, bound as a persistent call.
                building.botonCompra = Btn(key + "Buy", menu, building.Comprar);
                Btn(key + "Close", menu, () => building.InterruptorMenu(false));
            }

            // These arrays are parallel too: CongelaTiempo (i = 2) costs 40 and has 6 hours, and
            // CambiaPregunta has 30.
            string[] crafts = { "5050", "VerRespuesta", "CongelaTiempo", "CambiaPregunta" };
            int[] costs = { 30, 50, 40, 60 };
            double[] hours = { 4, 8, 6, 30 };
            var workshop = Tab("Workshop", canvas);
            for (int i = 0; i < crafts.Length; i++)
            {
                var item = Obj("Craft" + crafts[i], workshop.gameObject).Add<ItemArmeria>();
                // The crafted item and its inventory counter both use index i, so workshop item i
                // and ItemNames[i] stay paired for i from 0 to 3.
                item.itemIndex = i;
                item.itemName = ItemNames[i];
                item.itemPrice = costs[i];
                item.hours = hours[i];
                item.itemButton = Btn("Craft" + crafts[i] + "Button", item.gameObject);
                item.myText = Tmp("Craft" + crafts[i] + "Text", item.itemButton.gameObject);
                item.imagenMonedas = Img("Craft" + crafts[i] + "Coins", item.gameObject, Blank("monedas")).gameObject;
                item.imagenTiempo = Img("Craft" + crafts[i] + "Clock", item.gameObject, Blank("reloj")).gameObject;
                // Only the coin image is shown at start; the clock image starts hidden.
                item.imagenTiempo.SetActive(false);
                item.inventoryItem = Obj("Amount" + crafts[i], item.gameObject).Add<InventoryItem>();
                item.inventoryItem.itemName = ItemNames[i];
                item.inventoryItem.preLabel = ItemNames[i] + ": ";
                // The counter shows this text until it is given a quantity; its label reads the
                // item's name followed by ": ".
                item.inventoryItem.defaultQuantity = "...";
                item.inventoryItem.quantityText = item.inventoryItem.gameObject.Add<TMPro.TextMeshProUGUI>();
            }

            var tickets = Tab("Tickets", canvas);
            // Only tickets 5 and 6 are free. Ticket 5 waits 24 hours and ticket 6 waits 72.
            foreach (int index in new[] { 5, 6 })
            {
                var timer = Obj("FreeTicket" + index, tickets.gameObject).Add<EventTimer>();
                timer.itemIndex = index;
                timer.hours = index == 5 ? 24 : 72;
                timer.ticketButton = Btn("FreeTicket" + index + "Button", timer.gameObject);
                // The ticket button starts greyed out.
                timer.ticketButton.interactable = false;
                timer.myText = Tmp("FreeTicket" + index + "Text", timer.ticketButton.gameObject);
            }
            // Each tab button shows its own panel and hides the other, so at most one tab is open;
            // CloseTabs hides both.
            Btn("WorkshopTab", canvas, () => { workshop.ShowInventoryPanel(true); tickets.ShowInventoryPanel(false); });
            Btn("TicketsTab", canvas, () => { tickets.ShowInventoryPanel(true); workshop.ShowInventoryPanel(false); });
            Btn("CloseTabs", canvas, () => { workshop.ShowInventoryPanel(false); tickets.ShowInventoryPanel(false); });

            ConnectionIcons(canvas);
        }

        /// <summary>
        /// Makes a tab: an InventoryUI with an animator on the same object, which it stores as
        /// panelAnim.
        /// </summary>
        static InventoryUI Tab(string name, GameObject parent)
        {
            var tab = Obj(name, parent).Add<InventoryUI>();
            tab.panelAnim = tab.gameObject.Add<Animator>();
            return tab;
        }
    }
}
