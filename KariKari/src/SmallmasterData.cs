using System;

// ScriptableObjectが極力否めるのでPayloadみたいな使い方で
[Serializable]
public class SmallmasterData
{
    public int defaultAreaID;                   // ゲーム開始時のエリアID
    public float defaultNekoWeight;             // ゲーム開始時の体重
    public float defaultFps;                    // ゲーム開始fps
    public float defaultFood2WeightRate;        // 食べたえさの体重速度割合(重さ * n%)
    public float defaultNextEatFoodRate;        // 次食べるえさの体重割合 (体重 * n%)
    public int defaultFoodLimit;                // ゲーム開始時のえさ最大数
    public int defaultOneTapAddFood;            // ゲーム開始時のえさ移動枚数
    public float defaultFacilityScaleRate;      // ゲーム開始時の拡張枚数までの施設の購入価格差(決めうち)
    public float defaultFacilityBuyRate;        // ゲーム開始時の施設購入レート
    public float battleRandomWeightRate;        // バトル演出用の相手側のランダムの重さ割合(0.5f = 50%)
    public float battleConsumeWeightRate;       // バトル後に消費される重さの割合(0.5f = 50%)
    public float food2MyNekoWeight1;            // えさ総量から体重算出 n kg   3000 = 3kg	これ以下
    public float food2MyNekoWeight2;            // えさ総量から体重算出 n倍   1/3 = 100＞　これ以上
    public float fortuneWinProbablity;          // おみくじチャレンジに入る確率　1f = 確率1
    public float fortuneWinProbablityByCombo;   // おみくじチャレンジに入る確率 コンボ数によって倍率かける
    public float fortuneSpanHours;              // 何時間おきにおみくじチャレンジに入るか
}
