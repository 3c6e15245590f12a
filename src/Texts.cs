/*
 * Holds every label and hint of the settings window as a fixed table of string arrays, one array
 * per piece of text. Each array has eight entries, and the position of an entry is the language
 * index that Translations.FindLanguage returns, in the order of its LanguageCodes: en, de, fr, es,
 * ru, pl, ja, zh. Translations.Pick reads a single entry with the current index, and
 * Translations.Live wraps that read in a delegate, so a label built from one of these arrays shows
 * the new language once FollowGameLanguage changes the index.
 */
namespace BuyerHighlight
{
	// The words of the settings window, in the player's language.
	internal static class Texts
	{
		/// <summary>
		/// Every array must keep exactly eight entries in the same language order, because Pick
		/// indexes with CurrentLanguage directly. An array with fewer entries throws
		/// IndexOutOfRangeException for the later languages, and a swapped pair shows the wrong
		/// language with no error. For example, a locale code of "ja-JP" starts with "ja", which
		/// gives index 6, so this array yields "全般".
		/// </summary>
		public static readonly string[] SectionGeneral = new string[] { "General", "Allgemein", "Général", "General", "Общие", "Ogólne", "全般", "常规" };
		public static readonly string[] SectionInspection = new string[] { "Inspection", "Kontrolle", "Contrôle", "Inspección", "Проверка", "Kontrola", "検査", "检查" };
		public static readonly string[] SectionLook = new string[] { "Appearance", "Aussehen", "Apparence", "Apariencia", "Внешний вид", "Wygląd", "外観", "外观" };
		public static readonly string[] SectionEffects = new string[] { "Effects", "Effekte", "Effets", "Efectos", "Эффекты", "Efekty", "エフェクト", "效果" };
		/// <summary>
		/// readonly only fixes which array each field points to; writing into an element still
		/// changes that label for every later Pick call.
		/// </summary>
		public static readonly string[] SectionCustomColor = new string[] { "Custom color", "Eigene Farbe", "Couleur personnalisée", "Color personalizado", "Свой цвет", "Własny kolor", "カスタムカラー", "自定义颜色" };

		/// <summary>
		/// A name ending in Hint holds the longer explanation for the label array of the same name
		/// without the suffix, so the two arrays of a pair are edited together.
		/// </summary>
		public static readonly string[] MarkWanted = new string[] { "Mark customer wishes", "Kundenwünsche markieren", "Marquer les souhaits du client", "Marcar lo que quiere el cliente", "Отмечать желания клиента", "Oznaczaj życzenia klienta", "客の欲しい商品をマーク", "标记顾客想要的商品" };
		public static readonly string[] MarkWantedHint = new string[] { "Frames every item in your whole inventory that the current customer would buy.", "Rahmt alle Waren im gesamten Inventar ein, die der aktuelle Kunde kaufen würde.", "Encadre tous les objets de votre inventaire que le client actuel achèterait.", "Enmarca todos los objetos de tu inventario que el cliente actual compraría.", "Выделяет рамкой все товары в инвентаре, которые купил бы текущий клиент.", "Obramowuje wszystkie przedmioty w ekwipunku, które kupiłby obecny klient.", "今の客が買う商品をインベントリ全体から枠で示します。", "为整个库存中当前顾客会购买的所有商品加上边框。" };
		public static readonly string[] OnlyInBudget = new string[] { "Only items within budget", "Nur Waren im Kundenbudget", "Seulement dans le budget", "Solo dentro del presupuesto", "Только в пределах бюджета", "Tylko w budżecie klienta", "予算内の商品のみ", "仅限预算内商品" };
		/// <summary>
		/// This text describes the budget filter's behaviour, water included, as the player reads
		/// it; the same rule has to stay true in all eight entries.
		/// </summary>
		public static readonly string[] OnlyInBudgetHint = new string[] { "Items that cost more than the customer has left are not marked. Water is always marked, because you can pour it into smaller containers.", "Waren, die teurer sind als das restliche Budget des Kunden, werden nicht markiert. Wasser wird immer markiert, weil du es umfüllen kannst.", "Les objets plus chers que le budget restant du client ne sont pas marqués. L'eau est toujours marquée, car vous pouvez la transvaser.", "No se marcan los objetos que cuestan más que el presupuesto restante del cliente. El agua siempre se marca, porque puedes trasvasarla.", "Товары дороже оставшегося бюджета клиента не отмечаются. Вода отмечается всегда: её можно перелить в меньшую ёмкость.", "Przedmioty droższe niż pozostały budżet klienta nie są oznaczane. Woda jest oznaczana zawsze, bo można ją przelać.", "客の残り予算より高い商品はマークしません。水は小さな容器に移せるので常にマークします。", "价格高于顾客剩余预算的商品不会被标记。水始终会被标记,因为可以分装到较小的容器中。" };
		public static readonly string[] MarkContainers = new string[] { "Mark containers too", "Auch Behälter markieren", "Marquer aussi les conteneurs", "Marcar también los contenedores", "Отмечать и контейнеры", "Oznaczaj też pojemniki", "容器もマークする", "同时标记容器" };
		public static readonly string[] MarkContainersHint = new string[] { "A small colored corner shows that a container holds marked items.", "Eine kleine farbige Ecke zeigt, dass in einem Behälter markierte Ware liegt.", "Un petit coin coloré indique qu'un conteneur renferme des objets marqués.", "Una pequeña esquina de color indica que un contenedor guarda objetos marcados.", "Цветной уголок показывает, что в контейнере лежат отмеченные товары.", "Mały kolorowy narożnik pokazuje, że w pojemniku są oznaczone przedmioty.", "容器の中にマークされた商品があると、角に小さな色付きの印が付きます。", "容器的一角出现小色块,表示里面有被标记的商品。" };
		/// <summary>
		/// The English entry of the risk label speaks of contraband and stolen goods together,
		/// matching the Contraband and Stolen flags of ItemMarks, which are separate from Wanted.
		/// </summary>
		public static readonly string[] MarkRisk = new string[] { "Contraband and stolen goods", "Schmuggelware und Diebesgut", "Contrebande et objets volés", "Contrabando y objetos robados", "Контрабанда и краденое", "Przemyt i kradzione towary", "密輸品と盗品", "违禁品和赃物" };
		/// <summary>
		/// Defines for the player when an inspection counts as due, which is the case the
		/// WhenInspectionDue choice further down refers to.
		/// </summary>
		public static readonly string[] MarkRiskHint = new string[] { "An inspection is due when an inspector or security patrol is coming today or standing at the counter.", "Kontrolle steht an, sobald ein Kontrolleur oder eine Sicherheitsstreife heute noch kommt oder an der Theke steht.", "Un contrôle approche si un inspecteur ou une patrouille vient aujourd'hui ou se trouve au comptoir.", "Hay inspección pendiente si un inspector o una patrulla viene hoy o está en el mostrador.", "Проверка предстоит, если инспектор или патруль придёт сегодня или уже стоит у прилавка.", "Kontrola się zbliża, gdy inspektor lub patrol przyjdzie dziś albo stoi już przy ladzie.", "検査官や警備員が今日来る予定、またはカウンターにいるときです。", "当检查员或安保巡逻队今天会来或已在柜台前时,视为即将检查。" };
		/// <summary>
		/// Contraband and stolen goods each have their own color label, unlike customer wishes,
		/// which also get a frame width and an accent color.
		/// </summary>
		public static readonly string[] ContrabandColor = new string[] { "Contraband color", "Farbe Schmuggelware", "Couleur de la contrebande", "Color del contrabando", "Цвет контрабанды", "Kolor przemytu", "密輸品の色", "违禁品颜色" };
		public static readonly string[] StolenColor = new string[] { "Stolen goods color", "Farbe Diebesgut", "Couleur des objets volés", "Color de los objetos robados", "Цвет краденого", "Kolor kradzionych towarów", "盗品の色", "赃物颜色" };
		public static readonly string[] Style = new string[] { "Style", "Stil", "Style", "Estilo", "Стиль", "Styl", "スタイル", "风格" };
		/// <summary>
		/// Each entry names the two styles with the same words as the Cyberpunk and Plain arrays
		/// for that language, for example "Schlicht" in German, so renaming a style means editing
		/// this hint as well.
		/// </summary>
		public static readonly string[] StyleHint = new string[] { "Cyberpunk: neon outline with glow, running light and glitch. Plain: just the outline.", "Cyberpunk: Neonkontur mit Leuchten, Lauflicht und Glitch. Schlicht: nur die Kontur.", "Cyberpunk : contour néon avec lueur, lumière mobile et glitch. Simple : le contour seul.", "Cyberpunk: contorno de neón con brillo, luz móvil y glitch. Sencillo: solo el contorno.", "Киберпанк: неоновый контур со свечением, бегущим огнём и глитчем. Простой: только контур.", "Cyberpunk: neonowy kontur z poświatą, biegnącym światłem i glitchem. Prosty: sam kontur.", "サイバーパンク:発光、流れる光、グリッチ付きのネオン枠。シンプル:枠のみ。", "赛博朋克:带发光、流光和故障效果的霓虹轮廓。简洁:仅显示轮廓。" };
		public static readonly string[] WantedColor = new string[] { "Customer wish color", "Rahmenfarbe Kundenwunsch", "Couleur des souhaits du client", "Color de lo que quiere el cliente", "Цвет желаний клиента", "Kolor życzeń klienta", "客の欲しい商品の色", "顾客想要商品的颜色" };
		/// <summary>
		/// The quoted names in each entry repeat the CustomRgb and SectionCustomColor text of the
		/// same language, such as "Eigene (RGB)" and "Eigene Farbe" in German; changing one without
		/// the other leaves the hint pointing at a label that does not exist.
		/// </summary>
		public static readonly string[] WantedColorHint = new string[] { "\"Custom (RGB)\" uses the sliders under \"Custom color\".", "\"Eigene (RGB)\" nutzt die Regler unter \"Eigene Farbe\".", "« Personnalisée (RVB) » utilise les curseurs de « Couleur personnalisée ».", "\"Personalizado (RGB)\" usa los controles de \"Color personalizado\".", "«Свой (RGB)» использует ползунки в разделе «Свой цвет».", "„Własny (RGB)” korzysta z suwaków w sekcji „Własny kolor”.", "「カスタム (RGB)」は「カスタムカラー」のスライダーを使います。", "“自定义 (RGB)”使用“自定义颜色”下的滑块。" };
		public static readonly string[] AccentColor = new string[] { "Accent color", "Akzentfarbe", "Couleur d'accent", "Color de acento", "Акцентный цвет", "Kolor akcentu", "アクセントカラー", "强调色" };
		/// <summary>
		/// The accent color covers only the running light and the glitch, which the style hint
		/// lists as Cyberpunk effects.
		/// </summary>
		public static readonly string[] AccentColorHint = new string[] { "Color of the running light and glitch.", "Farbe von Lauflicht und Glitch.", "Couleur de la lumière mobile et du glitch.", "Color de la luz móvil y del glitch.", "Цвет бегущего огня и глитча.", "Kolor biegnącego światła i glitcha.", "流れる光とグリッチの色。", "流光和故障效果的颜色。" };
		/// <summary>
		/// The unit is part of the label itself, so the value it describes is read as a percentage.
		/// </summary>
		public static readonly string[] Opacity = new string[] { "Opacity (%)", "Deckkraft (%)", "Opacité (%)", "Opacidad (%)", "Непрозрачность (%)", "Krycie (%)", "不透明度 (%)", "不透明度 (%)" };
		public static readonly string[] Thickness = new string[] { "Customer wish frame width", "Rahmenstärke Kundenwunsch", "Épaisseur du cadre client", "Grosor del marco del cliente", "Толщина рамки желаний", "Grubość ramki życzeń", "客の欲しい商品の枠の太さ", "顾客想要商品的边框粗细" };
		/// <summary>
		/// The fixed width of 1 for contraband and stolen goods is stated in all eight entries; if
		/// that width ever changes, each entry needs the new number.
		/// </summary>
		public static readonly string[] ThicknessHint = new string[] { "Outline width in game pixels. Contraband and stolen goods always stay at 1.", "Breite der Kontur in Spielpixeln. Schmuggelware und Diebesgut bleiben immer bei 1.", "Épaisseur du contour en pixels du jeu. La contrebande et les objets volés restent à 1.", "Grosor del contorno en píxeles del juego. El contrabando y lo robado siempre se quedan en 1.", "Толщина контура в игровых пикселях. Для контрабанды и краденого всегда 1.", "Grubość konturu w pikselach gry. Przemyt i kradzione towary zawsze mają 1.", "枠の太さ(ゲーム内ピクセル)。密輸品と盗品は常に1です。", "轮廓宽度(游戏像素)。违禁品和赃物始终为 1。" };
		/// <summary>
		/// These four arrays name the effect toggles; glow, running light and glitch are the parts
		/// the style hint lists for Cyberpunk, while Pulse is not mentioned there.
		/// </summary>
		public static readonly string[] Glow = new string[] { "Inner glow", "Innenleuchten", "Lueur intérieure", "Brillo interior", "Внутреннее свечение", "Wewnętrzna poświata", "内側の発光", "内发光" };
		public static readonly string[] Chaser = new string[] { "Running light", "Lauflicht", "Lumière mobile", "Luz móvil", "Бегущий огонь", "Biegnące światło", "流れる光", "流光" };
		public static readonly string[] GlitchFlicker = new string[] { "Glitch flicker", "Glitch-Flackern", "Scintillement glitch", "Parpadeo glitch", "Мерцание глитча", "Migotanie glitcha", "グリッチのちらつき", "故障闪烁" };
		public static readonly string[] Pulse = new string[] { "Pulse", "Pulsieren", "Pulsation", "Pulso", "Пульсация", "Pulsowanie", "脈動", "脉动" };

		/// <summary>
		/// Color names for the choice lists; each array is one choice, and the order of choices on
		/// screen comes from whichever code builds the list, not from this class.
		/// </summary>
		public static readonly string[] Red = new string[] { "Red", "Rot", "Rouge", "Rojo", "Красный", "Czerwony", "レッド", "红色" };
		public static readonly string[] Green = new string[] { "Green", "Grün", "Vert", "Verde", "Зелёный", "Zielony", "グリーン", "绿色" };
		public static readonly string[] Blue = new string[] { "Blue", "Blau", "Bleu", "Azul", "Синий", "Niebieski", "ブルー", "蓝色" };
		public static readonly string[] Cyan = new string[] { "Cyan", "Cyan", "Cyan", "Cian", "Голубой", "Cyjan", "シアン", "青色" };
		public static readonly string[] Magenta = new string[] { "Magenta", "Magenta", "Magenta", "Magenta", "Маджента", "Magenta", "マゼンタ", "品红" };
		/// <summary>
		/// Where a language has no short word for a color, the entry is a descriptive phrase, so
		/// label widths vary from one language to another.
		/// </summary>
		public static readonly string[] NeonGreen = new string[] { "Neon green", "Neon-Grün", "Vert néon", "Verde neón", "Неоново-зелёный", "Neonowa zieleń", "ネオングリーン", "霓虹绿" };
		public static readonly string[] Yellow = new string[] { "Yellow", "Gelb", "Jaune", "Amarillo", "Жёлтый", "Żółty", "イエロー", "黄色" };
		public static readonly string[] Orange = new string[] { "Orange", "Orange", "Orange", "Naranja", "Оранжевый", "Pomarańczowy", "オレンジ", "橙色" };
		public static readonly string[] Purple = new string[] { "Purple", "Lila", "Violet", "Morado", "Фиолетовый", "Fioletowy", "パープル", "紫色" };
		public static readonly string[] White = new string[] { "White", "Weiß", "Blanc", "Blanco", "Белый", "Biały", "ホワイト", "白色" };
		/// <summary>
		/// The RGB and RVB abbreviations inside these entries are what WantedColorHint quotes, so
		/// they must stay the same in both places.
		/// </summary>
		public static readonly string[] CustomRgb = new string[] { "Custom (RGB)", "Eigene (RGB)", "Personnalisée (RVB)", "Personalizado (RGB)", "Свой (RGB)", "Własny (RGB)", "カスタム (RGB)", "自定义 (RGB)" };
		/// <summary>
		/// A choice that takes the frame color instead of a color of its own, used next to
		/// AccentColor in the same settings window.
		/// </summary>
		public static readonly string[] SameAsFrame = new string[] { "Same as frame", "Wie Rahmen", "Comme le cadre", "Igual que el marco", "Как рамка", "Jak ramka", "枠と同じ", "与边框相同" };
		/// <summary>
		/// Kept as an array even though five entries are the same word, because Pick needs one
		/// entry for every language index.
		/// </summary>
		public static readonly string[] Cyberpunk = new string[] { "Cyberpunk", "Cyberpunk", "Cyberpunk", "Cyberpunk", "Киберпанк", "Cyberpunk", "サイバーパンク", "赛博朋克" };
		public static readonly string[] Plain = new string[] { "Plain", "Schlicht", "Simple", "Sencillo", "Простой", "Prosty", "シンプル", "简洁" };
		/// <summary>
		/// These three labels are in the same order as the members of RiskDisplay:
		/// WhenInspectionPending, Always, Off.
		/// </summary>
		public static readonly string[] WhenInspectionDue = new string[] { "When an inspection is due", "Wenn Kontrolle ansteht", "Si un contrôle approche", "Si hay inspección pendiente", "При предстоящей проверке", "Gdy zbliża się kontrola", "検査が近いとき", "即将检查时" };
		public static readonly string[] Always = new string[] { "Always", "Immer", "Toujours", "Siempre", "Всегда", "Zawsze", "常に", "始终" };
		/// <summary>
		/// Last array of the table; any array added after it needs all eight entries in the same
		/// language order.
		/// </summary>
		public static readonly string[] Off = new string[] { "Off", "Aus", "Désactivé", "Desactivado", "Выкл.", "Wyłączone", "オフ", "关闭" };
	}
}
