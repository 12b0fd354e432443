// Light effect for the game layer (LightMap): the scene is multiplied by the light map render
// target (LightMask), which holds the ambient colour plus the additive lights. Opacity blends
// between the unlit scene (0) and the fully light-masked scene (1).
// Built for DesktopGL with fxc-shim.sh; the built light.xnb is kept beside this file.

sampler TextureSampler : register(s0);

texture LightMask;
sampler LightSampler : register(s1) = sampler_state
{
    Texture = <LightMask>;
};

float Opacity;

float4 LightPS(float4 color : COLOR0, float2 texCoord : TEXCOORD0) : COLOR0
{
    float4 c = tex2D(TextureSampler, texCoord) * color;
    float4 light = tex2D(LightSampler, texCoord);
    c.rgb *= lerp(float3(1, 1, 1), light.rgb, Opacity);
    return c;
}

technique Light
{
    pass Pass0
    {
        PixelShader = compile ps_3_0 LightPS();
    }
}
